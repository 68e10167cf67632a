/*
 * Scene-change button. Click fades the BGM out over 0.5 seconds, clears the pause flag and moves
 * to nextScene.
 */
using UnityEngine;
using Garvevik;
using UnityEngine.SceneManagement;

public class ButtonAction : MonoBehaviour
{
	public string nextScene;
	// Use this for initialization

	void Awake ()
	{
	}

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click ()
	{
		// After a non-hard clear of stage 7 with id 5, returning to StageSelect instead advances
		// both counters (to 8 and 6) and goes to Story. nextScene is overwritten on this
		// component, so later clicks also go to Story.
		if (nextScene == "StageSelect" && SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 && !SystemManagerSingleton.hardFlg && SystemManagerSingleton.stageClearFlg) {
			SystemManagerSingleton.stageId++;
			SystemManagerSingleton.stageNo++;
			nextScene = "Story";
		}
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, 0.5f);
		SystemManagerSingleton.pauseFlg = false;
		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene (nextScene); 
	}
}
