/*
 * Resumes play from the pause panel: it clears pauseFlg, hides its parent panel, and fades the
 * stage's BGM channel back in.
 */
using UnityEngine;

public class ContinuKeepButton : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }

    public void Click() {
        SystemManagerSingleton.pauseFlg = false;
        transform.parent.gameObject.SetActive(false);
        // Stage 7 uses channel 1 and every other stage uses channel 0, matching the channel
        // PauseButton fades out.
        if (SystemManagerSingleton.stageNo == 7) {


            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(1, SoundPlayer.BgmFade.In, 0.4f, 0.4f);
        }
        else {
            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(0, SoundPlayer.BgmFade.In, 0.4f, 0.4f);
        }


    }
}
