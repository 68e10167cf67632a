/*
 * Opens the tutorial overlay. Both BGM channels fade out over 0.05 seconds, the tutorial track
 * starts through PlayBGMFade, and the close button gets its close sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialButton : MonoBehaviour {

	
    public GameObject tutorial;
    public Image closeTutorial;
    public Sprite closeSprite;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Click() {
        
        
        // The ivy sound and tutorial flags are set as the overlay is activated.
        SystemManagerSingleton.doesIvySound = true;
        tutorial.SetActive(true); 
        SystemManagerSingleton.isTutorial = true;
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(0, SoundPlayer.BgmFade.Out, 0.05f, 0);
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(1, SoundPlayer.BgmFade.Out, 0.05f, 0);
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Tutorial, Mathf.Epsilon, -1, true);
        closeTutorial.sprite = closeSprite;
    }

}
