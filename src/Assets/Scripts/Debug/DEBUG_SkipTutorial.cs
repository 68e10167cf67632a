/*
 * Click handler that plays sound effect 9, starts a 0.4 BGM fade-out and goes straight to
 * "StageSelect" through the curtain manager.
 */
using UnityEngine;

public class DEBUG_SkipTutorial : MonoBehaviour {

	public void Click(){
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(9);
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.4f, 0f);
		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene("StageSelect");
	}
}
