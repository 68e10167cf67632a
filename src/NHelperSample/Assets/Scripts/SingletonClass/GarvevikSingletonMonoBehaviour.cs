using UnityEngine;

namespace Garvevik
{
	// グローバルの SingletonMonoBehaviour と同じインスタンスを指す
	public class SingletonMonoBehaviour<T> : global::SingletonMonoBehaviour<T> where T : MonoBehaviour
	{
	}
}
