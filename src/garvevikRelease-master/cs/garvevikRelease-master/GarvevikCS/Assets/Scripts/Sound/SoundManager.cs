/*
 * Keeps one persistent instance that sets the global AudioListener volume from three static flags:
 * mute, manner (silent) mode and whether a headset is plugged in. The flags are refreshed by
 * callbacks registered on MuteModeListener, by a poll every 1.5 seconds, by regaining focus and by
 * a direct check in Start; the callbacks, the poll and the focus handler then call SetVolumeMute.
 * It also keeps its own AudioListener disabled while another enabled listener exists in the scene,
 * rechecking after each scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Garvevik
{
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
		public AudioListener audioListener;
		static bool isMannerMode = false;
		public static bool IsMannerMode {
			get{
				return isMannerMode;
			}
		}
		
		static bool isHeadIn = false;
		public static bool IsHeadIn{
			get{
				return isHeadIn;
			}
		}
		
		static bool isMute = false;

		public static bool IsMute {
			get
			{
				return isMute;
			}
			// Setting IsMute only stores the flag; the volume changes at the next SetVolumeMute
			// call.
			set {
				isMute = value;
			}
		}

		public void Awake()
		{
			if (this != Instance)
			{
				Destroy(this.gameObject);
				return;
			}

			DontDestroyOnLoad (gameObject);
			CheckAudioListener ();
			
			// The listener is added to this same persistent object, so its callbacks outlive scene
			// loads along with it.
			gameObject.AddComponent<MuteModeListener>();
			SingletonMonoBehaviour<MuteModeListener>.Instance.registerRingerModeChangeListener (OnMannerChanged);
			SingletonMonoBehaviour<MuteModeListener>.Instance.registerHeadsetModeChangeListener (OnHeadsetChanged);
		}
		
		// Foregroundから戻ってきた時に呼ばれる。
		void OnApplicationFocus(bool focusStatus){
			
			if (focusStatus) {
				// Comparing with the previous flag means the volume is recomputed only when silent
				// mode actually changed while focus was away.
				bool savedformerMode = isMannerMode;
				if (MuteModeListener.GetSilentModeRealtime () == MuteModeListener.SoundMode.NORMAL) {
					isMannerMode = false;
				} else {
					isMannerMode = true;
				}

				if (savedformerMode != isMannerMode) {
					SetVolumeMute ();
				}
			}
		}
		
		void Start(){
			// The coroutine's first pass runs synchronously up to its first yield, then
			// checkIsMannerMode re-reads both headset and silent mode and SetVolumeMute applies
			// them, so the initial volume does not wait for the poll.
			StartCoroutine(checkMannerMode());
			checkIsMannerMode();
			SetVolumeMute();
		}

        void OnLevelWasLoaded(int level)
        {
			// This object survives scene loads, so each newly loaded scene's listeners must be
			// checked against its own again.
			CheckAudioListener ();
        }

		private static void CheckAudioListener()
		{
			// audioの重複チェック
			bool isEnabled = true;
			// シーン上に他にねぇか？
			AudioListener[] targetObjects = FindObjectsOfType<AudioListener>();
			// Example: this object's listener plus an enabled camera listener gives Length 2 and
			// cnt 1, so ours is disabled; with ours alone Length is 1 and ours is re-enabled.
			if( targetObjects.Length > 1 )
			{
				int cnt=0;
				foreach (AudioListener audioL in targetObjects) {
					if( (audioL.enabled) && (audioL != Instance.audioListener) ) {
						cnt++;
					}
				}
				
				if( cnt > 0 ) {
					isEnabled = false;
				}
			}
			
			if (Instance.audioListener != null) {
				Instance.audioListener.enabled = isEnabled;
			}
		}

		public void OnHeadsetChanged(MuteModeListener.HeadsetMode mode)
		{
			if (mode == MuteModeListener.HeadsetMode.IN) {
				isHeadIn = true;
			} else {
				isHeadIn = false;
			}
			SetVolumeMute ();
		}
		
		public void OnMannerChanged(MuteModeListener.SoundMode mode)
		{
			if (mode == MuteModeListener.SoundMode.NORMAL) {
				isMannerMode = false;
			} else {
				isMannerMode = true;
			}
			SetVolumeMute ();
		}
		
		 /*
         * @brief ミュート状態とマナーモード、ヘッドフォンがさされているかどうかを確認し、音量調整を行います
         */ 
		public void SetVolumeMute()
		{
			// NOTE マナーモードは、先行優先処理とする

			// ヘッドフォンさし
			if(isHeadIn)
			{
				// With a headset in, manner mode is ignored and only isMute decides: isHeadIn
				// true, isMannerMode true and isMute false give volume 1.
				if( !isMute ) {
					AudioListener.volume = 1;
				}
				else
				{
					AudioListener.volume = 0;
				}
			}
			else
			{
				// 端末外部出力
				if( isMannerMode ) {
					// On the device speaker, manner mode overrides mute: isMannerMode true gives 0
					// even when isMute is false.
					AudioListener.volume = 0;
				}
				else if( !isMute ) {
					AudioListener.volume = 1;
				}
				else
				{
					AudioListener.volume = 0;
				}
			}

			// Four lines are appended on every call, so the debug text grows with each volume
			// update.
			SystemManagerSingleton.debugText += isHeadIn + "\n";
			SystemManagerSingleton.debugText += isMannerMode + "\n";
			SystemManagerSingleton.debugText += isMute + "\n";
			SystemManagerSingleton.debugText += AudioListener.volume + "\n";
		}

		IEnumerator checkMannerMode()
		{
			while (true) {
				bool savedMode = isMannerMode;
				if (MuteModeListener.GetSilentModeRealtime () == MuteModeListener.SoundMode.NORMAL) {
					isMannerMode = false;
				} else {
					isMannerMode = true;
				}

				if (savedMode != isMannerMode) {
					SetVolumeMute ();
				}
				
				// The loop has no exit of its own; it stops only when the coroutine or its object
				// stops.
				yield return new WaitForSeconds(1.5f);
			}
		}

        /*
         * @brief　マナーモード、ヘッドフォンがさされているかどうかを確認します
         */ 
		public void checkIsMannerMode()
		{
			if (MuteModeListener.CheckHeadsetMode () == MuteModeListener.HeadsetMode.IN) {
				isHeadIn = true;
			} else {
				isHeadIn = false;
			}
			
			if (MuteModeListener.CheckSilentMode () == true) {
				isMannerMode = true;
			} else {
				isMannerMode = false;
			}
			
		}

	} // end of SoundManager

}
