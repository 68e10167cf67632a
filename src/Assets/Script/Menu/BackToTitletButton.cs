/*
 * Same flow as the stage-select return, but targets the Title scene. Both BGM channels fade out
 * over 0.4 seconds and pause is cleared before the curtain transition.
 */
using UnityEngine;

public class BackToTitletButton : MonoBehaviour {


    void Start() {

    }

    void Update() {

    }

    public void Click() {
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(0, SoundPlayer.BgmFade.Out,0.4f, 0);
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(1, SoundPlayer.BgmFade.Out,0.4f, 0);

        
        SystemManagerSingleton.pauseFlg = false;
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene("Title");
    }
}
