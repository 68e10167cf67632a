/*
 * Relays Android ringer-mode and headset-state information from a native Java bridge class to C#
 * code, both as change notifications and as on-demand queries. At Start, Init gives the bridge
 * this singleton's GameObject name and the names of the two public handler methods. Each handler
 * parses a numeric string into an enum value and passes it to every registered callback. The
 * static query methods call the bridge's Init again, fetch Unity's current Activity and ask the
 * bridge for the current state directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Garvevik
{
    /// <summary>
    /// The static methods read Instance.gameObject.name, so an instance of this component must
    /// exist in the scene before any of them is called.
    /// </summary>
    public class MuteModeListener : SingletonMonoBehaviour<MuteModeListener>
    {
		/// <summary>
		/// HashSets hold the subscribers, so registering the same delegate twice keeps one entry,
		/// and removing one that was never added does nothing.
		/// </summary>
		private HashSet<Action<SoundMode>> onRingerModeChangedCallbacks = new HashSet<Action<SoundMode>>();
		private HashSet<Action<HeadsetMode>> onHeadsetModeChangedCallbacks = new HashSet<Action<HeadsetMode>>();
		
		void Start ()
		{
			Init ();
		}
		
		private void Init ()
		{
            AndroidJavaClass bridgeClass = new AndroidJavaClass("jp.co.dortedor.chogeplugin.Bridge");     //JavaClassを生成
            // The last two arguments must match the names of the public handler methods
            // OnRingerModeChanged and OnHeadsetModeChanged exactly.
            bridgeClass.CallStatic("Init", SingletonMonoBehaviour<MuteModeListener>.Instance.gameObject.name, "OnRingerModeChanged", "OnHeadsetModeChanged");
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");  //UnityのActivityを取得
			
		}
		
		public void registerRingerModeChangeListener (Action<SoundMode> callback)
		{
			// Null callbacks are dropped here rather than stored.
			if (callback != null) {
				onRingerModeChangedCallbacks.Add (callback);
			}
		}

		public void unregisterRingerModeChangeListener (Action<SoundMode> callback)
		{
			onRingerModeChangedCallbacks.Remove (callback);
		}
		
		public enum SoundMode {
			ERROR = -1,
			SILENT = 0,
			VIBRATE = 1,
			NORMAL = 2
		}
		
		public void OnRingerModeChanged(string currentRingerMode)
		{
			// A non-numeric string throws FormatException, and a null string converts to 0.
			// Out-of-range numbers still cast, so "7" yields an unnamed SoundMode value of 7.
			int iMode = Convert.ToInt32(currentRingerMode);
			SoundMode newRingerMode = (SoundMode)iMode;
			
			// Registering or unregistering from inside a callback changes the set while it is
			// being enumerated, and that throws InvalidOperationException.
			foreach (Action<SoundMode> callback in onRingerModeChangedCallbacks) {
				if (callback != null) {
					callback (newRingerMode);
				}
			}
		}

        public static bool CheckSilentMode()
        {
			bool isSilentMode = false;
            int res = 0;
            AndroidJavaClass bridgeClass = new AndroidJavaClass("jp.co.dortedor.chogeplugin.Bridge");     //JavaClassを生成
            bridgeClass.CallStatic("Init", SingletonMonoBehaviour<MuteModeListener>.Instance.gameObject.name, "OnRingerModeChanged", "OnHeadsetModeChanged");
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");  //UnityのActivityを取得
            res = bridgeClass.CallStatic<int>("GetRingerMode", new object[]{ca});
			// Both 0 (SILENT) and 1 (VIBRATE) count as silent; 2 (NORMAL) and any other value give
			// false.
			isSilentMode = (res == 0 || res ==1 ? true : false);
			return isSilentMode;
		}
		
		public static SoundMode GetSilentModeRealtime()
        {
			SoundMode mode = SoundMode.NORMAL;
            using AndroidJavaClass bridgeClass = new AndroidJavaClass("jp.co.dortedor.chogeplugin.Bridge");     //JavaClassを生成
            bridgeClass.CallStatic("Init", SingletonMonoBehaviour<MuteModeListener>.Instance.gameObject.name, "OnRingerModeChanged", "OnHeadsetModeChanged");
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");  //UnityのActivityを取得
            // The bridge's int is cast without a range check, so the NORMAL default above only
            // names the variable's initial value.
            mode = (SoundMode)bridgeClass.CallStatic<int>("GetCurrentRingerModeRealtime", new object[]{ca});
			return mode;
		}
		
		//--------------------------------------
		
		public enum HeadsetMode {
			IN = 0,
			OUT = 1
		}
		
		public void registerHeadsetModeChangeListener (Action<HeadsetMode> callback)
		{
			if (callback != null) {
				onHeadsetModeChangedCallbacks.Add (callback);
			}
		}

		public void unregisterHeadsetModeChangeListener (Action<HeadsetMode> callback)
		{
			onHeadsetModeChangedCallbacks.Remove (callback);
		}
		
		public void OnHeadsetModeChanged(string mode)
		{
			// This uses the same parsing as the ringer handler; for example, "1" maps to OUT and
			// "0" maps to IN.
			int iMode = Convert.ToInt32(mode);
			HeadsetMode newHeadsetMode = (HeadsetMode)iMode;

			foreach (Action<HeadsetMode> callback in onHeadsetModeChangedCallbacks) {
				if (callback != null) {
					callback (newHeadsetMode);
				}
			}
		}

        public static MuteModeListener.HeadsetMode CheckHeadsetMode()
        {
			MuteModeListener.HeadsetMode mode = MuteModeListener.HeadsetMode.IN;
            AndroidJavaClass bridgeClass = new AndroidJavaClass("jp.co.dortedor.chogeplugin.Bridge");     //JavaClassを生成
            bridgeClass.CallStatic("Init", SingletonMonoBehaviour<MuteModeListener>.Instance.gameObject.name, "OnRingerModeChanged", "OnHeadsetModeChanged");
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");  //UnityのActivityを取得
            // The cast is unchecked, so a value other than 0 or 1 becomes an unnamed HeadsetMode.
            mode = (HeadsetMode)bridgeClass.CallStatic<int>("GetHeadsetMode", new object[]{ca});
			return mode;
		}
		
    } // end of MuteModeListener

}
