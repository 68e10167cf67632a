/*
 * Shares text, links and images to LINE, Twitter and Google Plus from Unity on Android through JNI
 * calls. GetInstance creates one GameObject under the GarvevikSystem singleton, adds this
 * component and runs Init. Init caches the Unity player class and current activity in static
 * fields, so Init must run before any LINE or Twitter share. Public share methods build the
 * message and hand it to private posters. Those posters check whether the target app is installed,
 * then either start a SEND intent through a chooser or open a web URL. Screenshot variants capture
 * to a timestamped file, poll until it exists, then call the matching image share.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;
using System.IO;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Garvevik
{
	public class FBShareParameter {
		public string link;
		public string linkName;
		public string linkCaption;
		public string linkDesc;
		public string imageURL;
	}

	/// <summary>
	/// The Java handles are static, so every instance shares them. The LINE install check reads
	/// l_currentActivity, while both intent coroutines start their chooser through
	/// t_currentActivity.
	/// </summary>
	public class SNSShare : MonoBehaviour {

		//lineシェア
		static AndroidJavaObject l_currentActivity;

		/**
	 * ソーシャル機能シェアメッソッドを持つゲームオブジェクト
	 */
		private static GameObject snsShare;

		//ツイートシェア
		static AndroidJavaObject t_unityPlayer;
		static AndroidJavaObject t_currentActivity;

		public SNSShare(){
		}

		private static AndroidJavaObject l_unityPlayer = null;

		/*------------------------------------------------
	 * Facebook
	 *------------------------------------------------
	 */
		public void AwakeFacebook() {
			// 本来Facebookはアプリ固有のシェア機能を使用するようにとのガイドラインであるが
			// 多言語でマルチプラットフォームなゲームなので
			// ソーシャル機能に一任させたい
		}

		/*------------------------------------------------
	 * Google Plus
	 *------------------------------------------------
	 */
		/**
	 * Uses Old Version Android Google Plus API
	 */
		private void AwakeGooglePlus() {
		}

		/// <summary>
		/// Looks up the current activity from the Unity player class on every call. It passes the
		/// activity, text and URL to the static GooglePlusShare method of a Java extension class,
		/// and nothing happens if the activity is null.
		/// </summary>
		private void PostGooglePlus(string strText, string strUrl){
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				if (jc != null) {
					using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						if(currentActivity != null){
							AndroidJavaClass extensionClass = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
							extensionClass.CallStatic("GooglePlusShare", currentActivity, strText, strUrl);
							currentActivity.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as PostGooglePlus, but calls the four-argument GooglePlusShare overload with an
		/// image file path.
		/// </summary>
		private void PostGooglePlusWithImage(string strText, string strUrl, string strImage){
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				if (jc != null) {
					using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						if(currentActivity != null){
							AndroidJavaClass extensionClass = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
							extensionClass.CallStatic("GooglePlusShare", currentActivity, strText, strUrl, strImage);
							currentActivity.Dispose();
						}
					}
				}
			}
		}

		public void GooglePlusShare(string text, string url) {
			PostGooglePlus(text, url);
		}

		public void GooglePlusShareWithImage(string text, string url, string filename) {
			PostGooglePlusWithImage(text, url, filename);
		}

		// アプリのスクリーンショット付きでシェア
		public void GooglePlusShareWithScreenshot(string text, string url) {

			// 画像取得
			string imageFileName = GetScreenshotImageName("screenshot", "png");
			// The capture finishes after this frame, so the share is deferred to
			// ExecuteImageShare. The path is rebuilt under persistentDataPath, where a relative
			// capture name is written on device.
			Application.CaptureScreenshot(imageFileName);
			string path = Application.persistentDataPath + "/" + imageFileName;
			StartCoroutine(ExecuteImageShare(delegate{
				GooglePlusShareWithImage(text, url, path);
			}, path));
		}

		/*------------------------------------------------
	 * Line
	 *------------------------------------------------
	 */
		private void AwakeLine() {
			// Init calls this, which fills l_currentActivity for the LINE install check.
			l_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			l_currentActivity = l_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		private static string lineUrl(string text, string url) {
			string tmpText = text; // Web API Encodeができていない?
			string tmpUrl = url; //UrlEncodeしてくれない
			string tmpParamString = tmpText + " " + tmpUrl;
			string tmpResultString = "http://line.me/R/msg/text/?" + tmpParamString;
			return tmpResultString;
		}

		private void PostLineMessageOrImageAndroidNative(string text, string filename){
			// With LINE installed, a null filename sends the text, and any non-null filename sends
			// only the image and drops the text. Without LINE, only text falls back to the web
			// message URL, and an image-only share does nothing.
			if (AndroidBinding.CheckInstalledPackage(l_currentActivity, "jp.naver.line.android")) {
				if(filename == null) {
					StartCoroutine(coPostLineMessageOrImageAndroidNative(text, null));
				} else {
					StartCoroutine(coPostLineMessageOrImageAndroidNative(null, filename));
				}
			} else if(text != null) {
				Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(text));
			}
		}

		private IEnumerator coPostLineMessageOrImageAndroidNative(string message, string imagePath) {
			// 連打バグ(未解消)の回避
			yield return new WaitForSeconds(1.0f);
			
			// The message wins over imagePath when both are given. If both are null, the coroutine
			// ends without building a chooser.
			using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0])) {
				intent.Call<AndroidJavaObject>("setAction", new object[]{"android.intent.action.SEND"});
				intent.Call<AndroidJavaObject>("setPackage", new object[]{"jp.naver.line.android"});
				if(message != null) {
					intent.Call<AndroidJavaObject>("setType", new object[]{"text/plain"});
					intent.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.TEXT", message});
				} else if(imagePath != null) {
					intent.Call<AndroidJavaObject>("setType", new object[]{"image/png"});
					using AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
					using AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[]{imagePath});
					// The image is attached as a file Uri built from the path, with type image/png
					// set just above.
					intent.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", new object[]{file})});
				} else{
					yield break;
				}
				using AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", new object[]{intent, string.Empty});
				chooser.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.EXTRA_INITIAL_INTENTS", intent});
				// setPackage restricts the wrapped intent to LINE, and the chooser starts through
				// the activity cached by AwakeTwitter.
				t_currentActivity.Call("startActivity", new object[]{chooser});
			}
		}

		public void LineShare(string text, string url) {
			// Text and URL are joined with one space, so "Hi" and "u" give "Hi u", and this always
			// takes the text path.
			string post = text + " " + url;
			PostLineMessageOrImageAndroidNative(post, null);
		}

		public void LineShareOnlyImage(string filename) {
			PostLineMessageOrImageAndroidNative(null, filename);
		}

		public void LineShareOnlyScreenshot() {
			// 画像取得
			string imageFileName = GetScreenshotImageName("screenshot", "png");
			Application.CaptureScreenshot(imageFileName);
			string path = Application.persistentDataPath + "/" + imageFileName;
			StartCoroutine(ExecuteImageShare(delegate{
				LineShareOnlyImage(path);
			}, path));
		}

		/// <summary>
		/// The PNG is encoded from Resources/Img/&lt;imgName&gt; only when &lt;imgName&gt;.png is
		/// not already in persistentDataPath. Later calls reuse the saved file even if the resource
		/// changes.
		/// </summary>
		public void ShareResourcesImgToLine(string imgName) {
			string path = Path.Combine(Application.persistentDataPath, imgName + ".png");

			if(!File.Exists(path)) {
				Texture2D t2d = (Texture2D)Resources.Load("Img/" + imgName);
				KDebug.ASSERT(t2d != null, "TwitterShares : ShareResourceImgToTwitter : Failed to Load Img from Resources");
				File.WriteAllBytes(path, t2d.EncodeToPNG());
			}

			LineShareOnlyImage(path);
		}

		/// <summary>
		/// On the first call this creates the object as a child of the GarvevikSystem singleton and
		/// runs Init. Later calls return the component on the cached object.
		/// </summary>
		public static SNSShare GetInstance() {
			if (snsShare == null) {
				GameObject obj = new GameObject();
				obj.transform.parent = SingletonMonoBehaviour<GarvevikSystem>.Instance.transform;
				obj.name = "SNSShare";
				SNSShare snss = obj.gameObject.AddComponent<SNSShare>();
				snss.Init();
				snsShare = obj;
			}
			return snsShare.GetComponent<SNSShare>();
		}

		public void Init() {
			// Storing this object lets a component that was initialised elsewhere become the one
			// GetInstance returns.
			snsShare = this.gameObject;

			AwakeTwitter();
			AwakeLine();

			AwakeGooglePlus();
		}

		private IEnumerator ExecuteImageShare(SNSShareDelegate action, string filePath) {
			// Polls once per frame with no timeout, so the action runs on the first frame the file
			// exists and never runs if the file does not appear.
			while(!File.Exists(filePath)) {
				yield return null;
			}
			action();
		}

		private string GetScreenshotImageName(string baseName, string extension) {
			// Uses local time to the second, so two captures in the same second get the same name.
			// For example, "screenshot" and "png" give screenshot_ followed by 14 digits and then
			// .png.
			string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
			return baseName + "_" + timestamp + "." + extension;
		}

		/*------------------------------------------------
	 * Twitter
	 *------------------------------------------------
	 */
		private void AwakeTwitter() {
			// Init calls this. t_currentActivity is then used by the Twitter install check and to
			// start both the LINE and the Twitter choosers.
			t_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			t_currentActivity = t_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		private static string twitterUrl(string text, string url, string tags) {
			string tmpText = text; // なぜかUriがprivateだからだめだったよ
			string tmpUrl = url; //UrlEncodeしてくれない
			string tmpTags = tags;
			return "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(tmpText) + "&url=" + WWW.EscapeURL(tmpUrl) + "&hashtags=" + WWW.EscapeURL(tmpTags);
		}

		/**
	 * Tweet付きで開く when Android native
	 */
		private void PostTweetWithImageAndroidNative(string text, string filename){

			// The 140-character limit applies to the whole assembled post, including the URL and
			// hashtags. Null, empty or longer text is only logged.
			if(string.IsNullOrEmpty(text) || text.Length > 140) {
				Debug.Log(string.Format("PostTweet - text[{0}] is empty or too long.", text));
			} else if (AndroidBinding.CheckInstalledPackage(t_currentActivity, "com.twitter.android")) {
				if(filename == null) {
					StartCoroutine(coPostTweetWithImageAndroidNative(text, null));
				} else {
					StartCoroutine(coPostTweetWithImageAndroidNative(text, filename));
				}
			} else {
				// Without the Twitter app, the text goes to the web tweet intent and any image is
				// dropped.
				Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
			}
		}

		private IEnumerator coPostTweetWithImageAndroidNative(string message, string imagePath) {
			yield return 0;

			using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0])) {
				intent.Call<AndroidJavaObject>("setAction", new object[]{"android.intent.action.SEND"});
				intent.Call<AndroidJavaObject>("setPackage", new object[]{"com.twitter.android"});
				// The type stays text/plain even when an image stream is added below, so text and
				// image can go out together.
				intent.Call<AndroidJavaObject>("setType", new object[]{"text/plain"});
				if( message != null) {
					intent.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.TEXT", message});
				}
				if(imagePath != null) {
					using AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
					using AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[]{imagePath});
					intent.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", new object[]{file})});
				}
				using AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", new object[]{intent, string.Empty});
				chooser.Call<AndroidJavaObject>("putExtra", new object[]{"android.intent.extra.EXTRA_INITIAL_INTENTS", intent});
				t_currentActivity.Call("startActivity", new object[]{chooser});
			}
		}

		/**
	 * Androidだとpickerが用意されるのでとりあえずこれでPOST
	 */
		public void TwitterShare(string text, string url, string tags) {
			// ","[0] is the char ',', so tags are split on commas. For example, text "Hi", url "u"
			// and tags "a,b" build "Hi u #a #b " with a trailing space.
			string[] taglist = tags.Split(","[0]);
			string post = text + " " + url + " ";
			foreach(string post_tag in taglist) {
				post = post + "#" + post_tag + " ";
			}
			PostTweetWithImageAndroidNative(post, null);
		}

		public void TwitterShareWithImage(string text, string url, string tags, string filename) {
			// The post is built the same way as in TwitterShare, and the image path is sent along
			// with the text.
			string[] taglist = tags.Split(","[0]);
			string post = text + " " + url + " ";
			foreach(string post_tag in taglist) {
				post = post + "#" + post_tag + " ";
			}
			PostTweetWithImageAndroidNative(post, filename);
		}

		// アプリのスクリーンショット付きでシェア
		public void TwitterShareWithScreenshot(string text, string url, string tags) {

			// 画像取得
			string imageFileName = GetScreenshotImageName("screenshot", "png");
			Application.CaptureScreenshot(imageFileName);
			string path = Application.persistentDataPath + "/" + imageFileName;
			StartCoroutine(ExecuteImageShare(delegate{
				TwitterShareWithImage(text, url, tags, path);
			}, path));
		}

		// リソースフォルダ配下のImg内に格納されている画像を渡してシェア
		public void ShareResourcesImgToTwitter(string text, string url, string tags, string imgName) {
			string path = Path.Combine(Application.persistentDataPath, imgName + ".png");

			if(!File.Exists(path)) {
				Texture2D t2d = (Texture2D)Resources.Load("Img/" + imgName);
				KDebug.ASSERT(t2d != null, "TwitterShares : ShareResourceImgToTwitter : Failed to Load Img from Resources");
				File.WriteAllBytes(path, t2d.EncodeToPNG());
			}

			TwitterShareWithImage(text, url, tags, path);
		}
	}
}
