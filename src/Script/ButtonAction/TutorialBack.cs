/*
 * On Escape during the tutorial, plays a sound, fades out the BGM over 0.4 seconds, clears the
 * pause and tutorial flags and moves to StageSelect. Unlike the story exit, it leaves stageNo and
 * stageId unchanged.
 */
using UnityEngine;
using Garvevik;

public class TutorialBack : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
			SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, 0.4f);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.isTutorial = false;
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene ("StageSelect"); 
		}
	}
}
