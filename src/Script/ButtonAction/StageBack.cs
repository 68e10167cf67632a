/*
 * Maps the Escape key in the stage scene to the topmost open control, tested in a fixed order:
 * tutorial, ready panel, pause menu, pause button, movie config panel, then stage select. Buttons
 * fire through onClick.Invoke so their own handlers run, and scene exits go through MoveScene,
 * which fades the BGM out over 0.4 seconds before the curtain change.
 */
using UnityEngine;
using Garvevik;

public class StageBack : MonoBehaviour {

	public GameObject readyPanel;
	public GameObject pauseMenuPanel;
	public GameObject resultPanel;
	public GameObject gameFinishedPanel;
	public GameObject tutorial;
	public GameObject movieConfigPanel;
	public UnityEngine.UI.Button pauseButton;
	public UnityEngine.UI.Button continueKeepButton;
	public UnityEngine.UI.Button tutorialCloseButton;
	public UnityEngine.UI.Button closeMovieConfingPanelButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape does nothing while a button lock is set, just after a click, during a curtain
		// move, or while the share button is clicked.
		if (Input.GetKeyDown (KeyCode.Escape) && SystemManagerSingleton.lockButton == null && !SystemManagerSingleton.isJustAfterClick && !CurtainManagerSingleton.isMoving() && !MyTwitterShare.isClicked) {
			if (tutorial.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				tutorialCloseButton.onClick.Invoke ();
			} else if (readyPanel.gameObject.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
				MoveScene ("StageSelect");
			} else if (resultPanel.gameObject.activeSelf == false && gameFinishedPanel.gameObject.activeSelf == false) {
				if (pauseMenuPanel.gameObject.activeSelf) {
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
					continueKeepButton.onClick.Invoke ();
				} else if (pauseButton.gameObject.activeSelf) {
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (7);
					pauseButton.onClick.Invoke ();
				} 
			} else if (movieConfigPanel.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				closeMovieConfingPanelButton.onClick.Invoke ();
            }else {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
				MoveScene ("StageSelect");
			}
		}
	}

	void MoveScene(string nextScene){
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, 0.4f);
		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene ( nextScene ); 
	}
}
