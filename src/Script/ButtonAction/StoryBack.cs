/*
 * On Escape in the story scene, plays a sound and clears the shared pause and tutorial flags. It
 * also resets stageNo and stageId to 0, fades out the BGM over 0.4 seconds and moves to
 * StageSelect.
 */
using UnityEngine;
using Garvevik;

public class StoryBack : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.isTutorial = false;
			SystemManagerSingleton.stageNo = 0;
			SystemManagerSingleton.stageId = 0;
			SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, 0.4f);
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene ("StageSelect"); 
		}
	}
}
