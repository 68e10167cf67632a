/*
 * Starts a game. Click sets the shared gameMode to ENDLESS or NORMAL based on isEndless, fades the
 * BGM out over 0.5 seconds and moves to nextScene.
 */
using UnityEngine;
using Garvevik;

public class GameStartButton : MonoBehaviour
{

    public string nextScene;
    public bool isEndless;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Click()
    {
        if (isEndless)
        {
            SystemManagerSingleton.gameMode = GAMEMODE.ENDLESS;
        }
        else
        {
            SystemManagerSingleton.gameMode = GAMEMODE.NORMAL;
        }
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.5f);
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
    }
}
