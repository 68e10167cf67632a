/*
 * Gives static access to one INativeHelper, made on first use as a NativeHelperUnityEditor on a
 * new GameObject kept across scene loads.
 */
using UnityEngine;

namespace Garvevik
{
	// このプラットフォームの INativeHelper を呼ぶ窓口
	public static class Native
	{
		static INativeHelper helper;

		static INativeHelper Helper {
			get {
				// The MonoBehaviour test catches a helper whose object Unity destroyed, which is
				// not C# null.
				if (helper == null || !(MonoBehaviour)helper) {
					GameObject obj = new GameObject("NativeHelper");
					Object.DontDestroyOnLoad(obj);
					helper = obj.AddComponent<NativeHelperUnityEditor>();
				}
				return helper;
			}
		}

		// OK / Cancel のダイアログを出し、結果 ("1" / "0") を target の method に送る
		public static void ShowDialogWithOKCacel(string title, string text, GameObject target, string method)
		{
			Helper.ShowDialogWithOKCacelCustomButtonLabel(title, text, target, method, "OK", "Cancel");
		}
	}
}
