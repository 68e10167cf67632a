/*
 * Keeps the first instance across scene loads, and Awake destroys any object that is not Instance.
 */
using UnityEngine;

namespace Garvevik
{
	// SNSShare などのシステム用オブジェクトをぶら下げる親 (シーンをまたいで残る)
	public class GarvevikSystem : SingletonMonoBehaviour<GarvevikSystem>
	{
		void Awake()
		{
			if (this != Instance) {
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}
	}
}
