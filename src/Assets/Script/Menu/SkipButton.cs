/*
 * Skips ahead from the current screen according to stageNo. Stage 0 goes to TutorialA. Stage 8
 * resets stageNo to 0 and returns to StageSelect. Any other stage loads Stage, and marks it as a
 * tutorial when stageId is 0.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour {

	
	void Start () {
	
	}
	
	void Update () {
	
	}

    public void OnClick() {
        SystemManagerSingleton.pauseFlg = false;
        if (SystemManagerSingleton.stageNo == 0) {
            MoveScene("TutorialA");
        }
        else if (SystemManagerSingleton.stageNo == 8) {
            SystemManagerSingleton.stageNo = 0;
            MoveScene("StageSelect");
        }
        else {

            if (SystemManagerSingleton.stageId == 0) { SystemManagerSingleton.isTutorial = true; }
            MoveScene("Stage");
        }
    }

    public void OnPressed() {
        RectTransform tra = gameObject.GetComponent<RectTransform>();

        // Shrinks the button to 80% scale while it is pressed.
        tra.localScale = new Vector3(0.8f,0.8f,0.8f);
    }

    void MoveScene(string nextScene) {
        // This overload takes no channel index, unlike the two-channel fades in the other buttons.
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.4f, 0);
        SystemManagerSingleton.pauseFlg = false;
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
    }
}
