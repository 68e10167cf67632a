/*
 * Closes the tutorial and switches the tutorial music to the stage music. Click clears the
 * tutorial flag, hides the tutorial and fades the tutorial BGM out over 0.05 seconds. It then
 * starts Boss music on stage 7 and Game1 music on any other stage. OnPointerDown clears
 * doesIvySound when the button is pressed.
 */
using UnityEngine;
using Garvevik;
using UnityEngine.EventSystems;

public class CloseTutorialButton : MonoBehaviour,IPointerDownHandler {
	public GameObject tutorial;
	public GameObject pausePanel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Click(){
		SystemManagerSingleton.isTutorial = false;
		tutorial.SetActive (false);
				SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (
					(int)SoundPlayer.BGM.Tutorial, 
					SoundPlayer.BgmFade.Out,
					0.05f, 0);
				// The two branches differ only in the third fade argument: 0.2f while the pause
				// panel is open, -1f otherwise.
				if (pausePanel.activeSelf) {
					if (SystemManagerSingleton.stageNo == 7) {
						SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Boss,Mathf.Epsilon,0.2f,true);
					} else {
						SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Game1,Mathf.Epsilon,0.2f,true);
					}
				} else {
					if (SystemManagerSingleton.stageNo == 7) {
						SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Boss,Mathf.Epsilon,-1f,true);
					} else {
						SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)SoundPlayer.BGM.Game1,Mathf.Epsilon,-1f,true);
					}
				}
	}
	public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData)
	{
		SystemManagerSingleton.doesIvySound = false;
	}
}
