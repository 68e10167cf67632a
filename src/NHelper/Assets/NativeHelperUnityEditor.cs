/*
 * Emulates the native helper inside the Unity Editor. Dialogs are built from a Resources prefab
 * placed under a scene canvas. The share and battery-listener methods do nothing, and the version
 * and battery getters return fixed strings.
 */
using UnityEngine;

/// <summary>
/// UnityEditorでのネイティブ機能のエミュを行うクラス
/// </summary>
namespace Garvevik
{
	public class NativeHelperUnityEditor : MonoBehaviour,INativeHelper
	{	
		/// <summary>
		/// Loads Prefab/Dialog from Resources, parents it under the object at
		/// UGUIRootObject/Canvas, and passes every argument to DialogManager.Init. The scene must
		/// contain that canvas path, and the prefab must carry a DialogManager component.
		/// </summary>
		public void ShowDialogCustomButtonLable(string title,string text,GameObject callbackTargetGameObject = null,string callbackMethod = "",string buttonLabel1 = "",string buttonLabel2 = ""){
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/Dialog"), Vector3.zero, Quaternion.identity);
			obj.transform.SetParent(GameObject.Find("UGUIRootObject/Canvas").transform);
			// SetParent keeps the world transform by default, so scale and positions are reset
			// afterwards to place the dialog at its parent's origin and anchor at its own size.
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			obj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			obj.GetComponent<DialogManager>().Init(title,text,callbackTargetGameObject,callbackMethod,buttonLabel1,buttonLabel2);
		}
		/// <summary>
		/// Uses the same setup as ShowDialogCustomButtonLable; only the DialogManager initializer
		/// differs. No argument has a default here, so callers must pass all of them.
		/// </summary>
		public void ShowDialogWithOKCacelCustomButtonLabel(string title,string text,GameObject callbackTargetGameObject,string callbackMethod,string buttonLabel1,string buttonLabel2){
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/Dialog"), Vector3.zero, Quaternion.identity);
			obj.transform.SetParent(GameObject.Find("UGUIRootObject/Canvas").transform);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			obj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			obj.GetComponent<DialogManager>().InitWithOKCancel(title,text,callbackTargetGameObject,callbackMethod,buttonLabel1,buttonLabel2);
		}
		/// <summary>
		/// アプリのバージョンを取得する
		/// </summary>
		public string GetAppVersion(){
			// A fixed value; the player's real version setting is not consulted in the Editor.
			return "1.0.0";
		}
		/// <summary>
		/// Tweetを送る
		/// </summary>
		public void TweetWithCallback(string text,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// アプリのスクリーンショット付きでTweetを送る
		/// </summary>
		public void TweetScreenshotWithCallback(string text,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// アプリのスクリーンショット付きでTweetを送る 追加でURLが渡せます 
		/// </summary>
		public void TweetScreenshotWithCallback(string text,string url,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// 指定したリソース画像付きでTweetを送る リソースフォルダ配下の"Assets/Resources/"格納されている画像をそのままファイル名でコーリング出来る
		/// </summary>
		public void TweetImageWithCallback(string text,string imgName,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// 指定したリソース画像付きでTweetを送る 追加でURLが渡せます リソースフォルダ配下の"Assets/Resources/"格納されている画像をそのままファイル名でコーリング出来る
		/// </summary>
		public void TweetImageWithCallback(string text,string url,string imgName,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// Fecbookにシェア
		/// </summary>
		public void FacebookWithCallback(string text,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// Fecbookにスクリーンショット付きでシェア
		/// </summary>
		public void FacebookScreenshotWithCallback(string text,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// Like the other share methods here, this has an empty body, so the named callback method
		/// is never invoked in the Editor.
		/// </summary>
		public void FacebookImageWithCallback(string text,string image,string callbackTargetGameObjectName,string callbackMethod){
		}
		/// <summary>
		/// 指定のGameObjectにデリゲートを持たせている関数を指定して呼び出すことで
		/// バッテリー残量とバッテリーの状態を取ってくる
		/// </summary>
		public void InitBatteryListener(string callbackTargetGameObjectName,string callbackBatteryLevelMethod,string callbackBatteryStateMethod){
		}
		/// <summary>
		/// 指定のGameObjectにデリゲートをもたせている関数を指定して呼び出すことで
		/// バッテリー残量を取ってくる
		/// </summary>
		public string GetBatteryLevel(){
			// Always returns the constant "1", whatever the host machine's battery is doing.
			return "1";
		}
		/// <summary>
		/// 指定のGameObjectにデリゲートをもたせている関数を指定して呼び出すことで
		/// バッテリーの状態を取ってくる
		/// </summary>
		public string GetBatteryState(){
			// Always returns the constant "1", the same value as GetBatteryLevel.
			return "1";
		}

	}
}
