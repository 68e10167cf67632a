/*
 * Opens the pause panel, sets the global pause flag that actors check each frame, and fades out
 * the current stage's BGM channel.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public GameObject pausePanel;
    public RectTransform continueRect;

    private Vector3 defSize;

    void Start() {
        // Stores the continue button's starting size so each Click can undo any resizing left over
        // from an earlier press.
        defSize = new Vector3(continueRect.sizeDelta.x, continueRect.sizeDelta.y);
    }

    void Update() {

    }

    public void Click() {

        SystemManagerSingleton.pauseFlg = true;
        pausePanel.SetActive(true);
        continueRect.sizeDelta = defSize;

        // Channel 1 for stage 7, channel 0 for all other stages.
        if(SystemManagerSingleton.stageNo == 7)
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(1, SoundPlayer.BgmFade.Out, 0.5f, 0.2f);
        else
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(0, SoundPlayer.BgmFade.Out, 0.5f, 0.2f);


    }
}
