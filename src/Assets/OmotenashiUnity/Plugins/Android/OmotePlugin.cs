/*
 * Bridges Unity C# calls to a static Java wrapper class on Android through AndroidJavaClass, with
 * a small logger that writes only in debug builds. Every public call reaches Java through
 * GetJavaClass, which creates the shared class handle and runs its initialize step with the
 * current activity on first use, so no separate setup call is needed. Ad display goes through
 * showAdImpl, which wraps the Java result in an AdViewPromise so the caller can later remove the
 * ad.
 */
using System;
using UnityEngine;

/// <summary>
/// Formats with string.Format and passes the text to Unity's Debug log only when Debug.isDebugBuild
/// is true, so release builds skip the formatting; in debug builds a placeholder such as {1} with
/// only one argument throws FormatException.
/// </summary>
internal class OmoteLog{
	public static void Info(string text,params object[]args){
		if (Debug.isDebugBuild) {
			Debug.Log(string.Format(text, args));
		}
	}
	public static void Warn(string text,params object[]args){
		if (Debug.isDebugBuild) {
			Debug.LogWarning(string.Format(text, args));
		}
	}
	/// <summary>
	/// Logs only when the assertion is false: WarnUnless(count &gt; 0, ...) writes the warning when
	/// count is 0 and writes nothing when count is 3.
	/// </summary>
	public static void WarnUnless(bool assertion, string text,params object[]args){
		if (Debug.isDebugBuild && !assertion) {
			Debug.LogWarning(string.Format(text, args));
		}
	}
	public static void Error(string text,params object[]args){
		if (Debug.isDebugBuild) {
			Debug.LogError(string.Format(text, args));
		}
	}
	public static void ErrorUnless(bool assertion, string text,params object[]args){
		if (Debug.isDebugBuild && !assertion) {
			Debug.LogError(string.Format(text, args));
		}
	}
}


/// <summary>
/// おもてなしビーコンプラグイン Androidブリッジクラスです
/// </summary>
public class OmotePlugin : MonoBehaviour
{

	// LTV用の定数
	public const string LTV_PARAM_SKU = "LTV_PARAM_SKU";
	public const string LTV_PARAM_PRICE = "LTV_PARAM_PRICE";
	public const string LTV_PARAM_QUANTITY = "LTV_PARAM_QUANTITY";
	public const string LTV_PARAM_CURRENCY = "LTV_PARAM_CURRENCY";

	/// <summary>
	/// java klass
	/// </summary>
	private static AndroidJavaClass SharedClass;

		
	/// <summary>
	/// Sets the debug mode. (Deprecated.)
	/// </summary>
	/// <param name="isDebuggable">If set to <c>true</c> is debuggable.</param>
	public static void setDebugMode (bool isDebuggable)
	{
		// Only writes the log line; nothing is passed to the Java side.
		OmoteLog.Info ("setDebugMode(isDebuggable: {0}) called.", isDebuggable);
	}
		
	/// <summary>
	/// デバッグログ設定の呼び出しを記録します。
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	public static void setDebugLogEnabled (bool isEnabled)
	{
		OmoteLog.Info ("setDebugLogEnabled(isEnabled: {0}) called.", isEnabled);
	}



	/// <summary>
	/// おもてなしビーコンにコンバージョン情報を送信します
	/// </summary>
	/// <param name="appViewerId">App viewer identifier.</param>
	public static void SendConversion (string appViewerId)
	{
		OmoteLog.Info ("SendConversion(appViewerId: {0}) called.", appViewerId);

		// If this is the first call through GetJavaClass, the Java wrapper is initialized with the
		// current activity before sendConversion runs.
		GetJavaClass ().CallStatic ("sendConversion", appViewerId);
	}


	public static void SendSession ()
	{
		OmoteLog.Info ("SendSession() called.");

		GetJavaClass ().CallStatic ("sendSession");
	}

	public static void SendLtv (int cvPoint)
	{
		OmoteLog.Info ("SendLtv(cvPoint: {0}) called.", cvPoint);

		GetJavaClass ().CallStatic ("sendLtv", cvPoint);
	}

	public static void AddParameter (string key, string value)
	{
		GetJavaClass ().CallStatic ("addParameter", key, value);
	}

	public static void SendEvent (int eventId, string action, string label,
	                              string order_id, string sku, string item_name,
	                              double price, int quantity, string currency){
		OmoteLog.Info ("SendEvent(eventId:{0}, action:{1}, label:{2}, order_id:{3}, sku:{4}, item_name:{5}, price:{6}, quantity:{7}, currency:{8}) called.",
		              eventId,action,label,order_id,sku,item_name,price,quantity,currency);

		// CallStatic finds the Java method by name and argument types, so this argument order and
		// the double price and int quantity types must match the Java sendEvent signature.
		GetJavaClass ().CallStatic ("sendEvent", eventId, action, label, order_id, sku, item_name, price, quantity, currency);
	}

	/// <summary>
	/// Adに設定されたHeightを返します
	/// </summary>
	/// <returns>The ad height.</returns>
	public static int getAdHeight ()
	{
		int intHeight = GetJavaClass ().CallStatic<int>("getAdHeight");
		return intHeight;
	}
	/// <summary>
	/// 広告を表示します．onResumeメソッド，onPauseメソッドの処理も行います．
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="position">Position.</param>
	/// <param name="showId">Show identifier.</param>
	public static AdViewPromise ShowAd(string type, string position, int showId, int sizeType)
	{
		return showAdImpl("showAd", type,position,showId, sizeType);
	}
	
	/// <summary>
	/// サイズ自動調整（一部機種でうまく動かないため非推奨）バーションの広告を表示
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="position">Position.</param>
	/// <param name="showId">Show identifier.</param>
	/// <param name="sizeType">Size type.</param>
	public static AdViewPromise ShowAdAutoSize(string type, string position, int showId, int sizeType)
	{
		return showAdImpl("showAdAutoSize", type,position, showId, sizeType);
	}

#region Private

	/// <summary>
	/// ShowAd and ShowAdAutoSize both use this method and differ only in the Java method name they
	/// pass; a null or empty name is logged and returns null instead of an AdViewPromise.
	/// </summary>
	private static AdViewPromise showAdImpl(string androidCallMethodName, string type, string position, int showId, int sizeType)
	{
		if(string.IsNullOrEmpty(androidCallMethodName)) {
			OmoteLog.Error("被 androidCallMethodName 指定的关卡名为 null 或空白。 ");
			return null;
		}

		AndroidJavaClass unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		// The activity is fetched again on each call instead of being reused from GetJavaClass,
		// and it is passed ahead of the ad settings.
		AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject promise = GetJavaClass().CallStatic<AndroidJavaObject> (androidCallMethodName, activity, type, position, showId, sizeType);
		
		// Wraps whatever Java returns, even null, so this path always gives the caller a non-null
		// AdViewPromise.
		return new AdViewPromise (promise);
	}

#endregion

	/// <summary>
	/// ID情報を返します（互換性のため残しています）
	/// </summary>
	/// <returns>The install identifier.</returns>
	public static string getInstallId ()
	{
		string strID = GetJavaClass ().CallStatic<string> ("getInstallId");
		return strID;
	}

	/// <summary>
	/// おもてなしビーコンID情報を返します
	/// </summary>
	/// <returns>The install identifier local.</returns>
	public static string getInstallIdLocal ()
	{
		string strID = GetJavaClass ().CallStatic<string>("getInstallIdLocal");
		return strID;
	}

	/// <summary>
	/// おもてなしビーコンのID情報を削除して、次回起動時に採番しなおします
	/// </summary>
	public static void deleteInstallId(){
		GetJavaClass().CallStatic("deleteInstallId");
	}

	public static string GetSdkVersion()
    {
		string resultStr = GetJavaClass().CallStatic<string> ("getSdkVersion");
		return resultStr;
	}


    public static string GetSdkEdition()
    {
        string resultStr =  GetJavaClass().CallStatic<string>("getSdkEdition");
        return resultStr;
    }

	/// <summary>
	/// おもてなしビーコンの従来のコンバージョンIDを削除
	/// </summary>
	public static void DeleteAppViewerId()
	{
		GetJavaClass().CallStatic("deleteAppViewerId");
	}

	#region Private

	private static AndroidJavaClass GetJavaClass ()
	{
		// The class handle is created and initialize(activity) runs only while SharedClass is
		// still null; later calls reuse the cached handle.
		if (SharedClass == null) {
			SharedClass = new AndroidJavaClass ("jp.dortedor.omotenashiunity.wrapper.OmotenashiUnity");
			AndroidJavaClass unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject> ("currentActivity");
			SharedClass.CallStatic ("initialize", activity);
		}

		return SharedClass;
	}

	#endregion
	

	public static void SetRequestEnabled(bool isEnabled)
	{
		GetJavaClass().CallStatic("setRequestEnabled", isEnabled);
	}
	
	public static bool IsRequestEnabled()
	{
		bool result = GetJavaClass().CallStatic<bool>("isRequestEnabled");
		return result;
	}
}

/// <summary>
/// Holds the Java object returned by a show-ad call so the ad can be removed later.
/// </summary>
public class AdViewPromise
{
	private AndroidJavaObject promise = null;
	
	public AdViewPromise(AndroidJavaObject promise)
	{
		this.promise = promise;
	}
	
	public void remove()
	{
		// If the wrapper holds a null Java object, remove does nothing instead of calling through
		// null.
		if(promise == null) return;

		this.promise.Call("remove");
	}
}
