/*
 * Toggles background music. Update shows one sprite while the shared bgmFlg is on and another
 * while it is off. Click flips the flag, stores it under bgmFlg and then either starts the
 * Operation BGM or fades the current BGM out over 0.4 seconds. It finishes by saving.
 */
using UnityEngine;
using Garvevik;

public class BgmButton : MonoBehaviour
{
    /// <summary>
    /// Needs at least two entries: index 0 is the "on" sprite and index 1 the "off" sprite.
    /// </summary>
    public Sprite[] buttonSprite;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (SystemManagerSingleton.bgmFlg)
        {
			gameObject.GetComponent<UnityEngine.UI.Image>().sprite = buttonSprite[0];
        }
        else
        {
			gameObject.GetComponent<UnityEngine.UI.Image>().sprite = buttonSprite[1];
        }
    }

    public void Click()
    {
        SystemManagerSingleton.bgmFlg = !SystemManagerSingleton.bgmFlg;
        SaveDataManager.SetBool("bgmFlg", SystemManagerSingleton.bgmFlg);
        if (SystemManagerSingleton.bgmFlg)
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Operation, Mathf.Epsilon, -1f, false);
        }
        else
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.4f);
        }
        // Save comes after SetBool so that the toggled value is part of what gets written.
        SaveDataManager.Save();
    }
}
