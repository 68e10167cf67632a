/*
 * Starts this scene's background music once, when the object starts. Outside the tutorial, stage 7
 * gets the boss track and every other stage gets the first game track. In the tutorial, the
 * tutorial track plays only in the scenes named Stage or TutorialA.
 */
using UnityEngine;

public class BattleBGM : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // staticでないBGM開始処理
        if (!SystemManagerSingleton.isTutorial)
        {
            switch (SystemManagerSingleton.stageNo)
            {
                case 7:
                    // A fade time of Mathf.Epsilon makes the fade coefficient so large that
                    // SoundPlayer.Update reaches the target volume on the first frame, so the
                    // track effectively starts at full level.
                    SoundPlayer.Instance.PlayBGMFade((int)SoundPlayer.BGM.Boss, Mathf.Epsilon);
                    break;
                default:
                    SoundPlayer.Instance.PlayBGMFade((int)SoundPlayer.BGM.Game1, Mathf.Epsilon);
                    break;
            }
        }
        else
        {
            // Tutorial BGM
            if (Application.loadedLevelName == "Stage")
                SoundPlayer.Instance.PlayBGMFade((int)SoundPlayer.BGM.Tutorial, Mathf.Epsilon);
            else if (Application.loadedLevelName == "TutorialA")
                SoundPlayer.Instance.PlayBGMFade((int)SoundPlayer.BGM.Tutorial, Mathf.Epsilon);
        }
    }
}
