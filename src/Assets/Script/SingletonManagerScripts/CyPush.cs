/*
 * Wraps an Android Java plugin for local notifications. Start creates the bridge object and calls
 * init, and resuming from pause calls focus. The instance methods forward scheduling and
 * cancelling to the bridge. The static methods create a separate Java class on each call to read
 * or set the enabled flags.
 */
using UnityEngine;
using System;

public class CyPush : MonoBehaviour
{

	private AndroidJavaObject cypushBridge;
	/// <summary>
	/// Epoch used to convert a DateTime into whole Unix seconds for the Java side.
	/// </summary>
	static readonly DateTime UNIX_EPOCH = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


	void Start ()
	{
		cypushBridge = new AndroidJavaObject ("jp.co.dortedor.sdk.bridge.CyPushBridgeUnityPlugin");
		cypushBridge.Call ("init");
	}
	
	void OnApplicationPause (bool pause)
	{
		if (!pause) {
			// The bridge is null until Start runs, so every call first checks it.
			if (cypushBridge != null) {
				cypushBridge.Call ("focus");
			}
		}
	}
	
	//スケジュール通知
	public void ScheduleLocalNotification (string text, DateTime date, string label, int notificationId)
	{
		// The date is converted to UTC first, so local and UTC inputs for the same instant give
		// the same value. The cast truncates fractional seconds: 1.9 s past the epoch becomes 1.
		long unixTime = (long)(date.ToUniversalTime () - UNIX_EPOCH).TotalSeconds;
		if (cypushBridge != null) {
			cypushBridge.Call ("scheduleLocalNotification", text, unixTime, label, notificationId);
		}
	}
	
	//指定通知の解除
	public void CancelLocalNotification (string label)
	{
		if (cypushBridge != null) {
			cypushBridge.Call ("cancelLocalNotification", label);
		}
	}
	
	//スケジュールされている全ての通知解除
	public void CancelAllLocalNotification ()
	{
		if (cypushBridge != null) {
			cypushBridge.Call ("cancelAllLocalNotification");
		}
	}

	void Update ()
	{
	}
	
	//通知の有効無効を設定
	public static void setNotificationsEnabled (bool enabled)
	{
		using AndroidJavaClass cypush = new AndroidJavaClass ("jp.co.dortedor.sdk.CyPushAPI");
		// The using declaration disposes the Java class reference when the method returns.
		cypush.CallStatic ("setNotificationsEnabled", enabled);
	}
	
	//通知の有効無効を取得
	public static bool isNotificationsEnabled ()
	{
		using AndroidJavaClass cypush = new AndroidJavaClass ("jp.co.dortedor.sdk.CyPushAPI");
		return cypush.CallStatic<bool> ("isNotificationsEnabled");
	}
	
	//通知設定ダイアログの有効無効を設定
	public static void setEnableNotificationDialog (bool enabled)
	{
		using AndroidJavaClass cypush = new AndroidJavaClass ("jp.co.dortedor.sdk.CyPushAPI");
		cypush.CallStatic ("setEnableNotificationDialog", enabled);
	}
	
	//通知設定ダイアログの有効無効を取得
	public static bool isEnableNotificationDialog ()
	{
		using AndroidJavaClass cypush = new AndroidJavaClass ("jp.co.dortedor.sdk.CyPushAPI");
		return cypush.CallStatic<bool> ("isEnableNotificationDialog");
	}




}
