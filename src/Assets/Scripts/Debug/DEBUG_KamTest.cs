/*
 * Click handler that starts a BGM fade-out with a Mathf.Epsilon time, then loads "kamcord".
 */
using UnityEngine;

public class DEBUG_KamTest : MonoBehaviour {

	public void Click(){
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, Mathf.Epsilon, 0f);
		Application.LoadLevel("kamcord");
	}
}
