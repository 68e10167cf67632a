/*
 * Starts the game from the title, and is ignored while a curtain transition runs. Otherwise it
 * plays a sound, fades the BGM, and loads Story for a save with no clears or StageSelect for any
 * other.
 */
using UnityEngine;
using Garvevik;

public class TitleStartButton : MonoBehaviour {

    private string nextScene;

    void Awake() {

    }

	void Start () {
    }
	
	void Update () {

    }

    public void Click() {
        if (CurtainManagerSingleton.isMoving()) {
            return;
        }else{
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(9);
        
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.4f, 0);


        // A missing clearCount key reads as 0, so a fresh save also goes to the story and starts
        // at stage 0, id 0.
        if (SaveDataManager.GetInt("clearCount", 0) == 0) {
            nextScene = "Story";
            SystemManagerSingleton.stageNo = 0;
            SystemManagerSingleton.stageId = 0;
        }
        else {
            nextScene = "StageSelect";
        }

        MoveScene(nextScene);
        
        SystemManagerSingleton.clickFlg = true;
        }
    }

    void MoveScene(string nextScene) {
        // Repeats the same single-channel fade that Click already requested, then clears pause and
        // starts the curtain transition.
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.4f, 0);
        SystemManagerSingleton.pauseFlg = false;
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
    }
}
