/*
 * Routes the title screen's Escape key. An open CSPanel is hidden first. Otherwise, when the
 * config Animator reports isHide, the quit panel is toggled. If neither applies, the config close
 * button is invoked.
 */
using UnityEngine;
using Garvevik;

public class TitleBack : MonoBehaviour {

	public GameObject configPanel;
	public UnityEngine.UI.Button closeButton;
	public GameObject quitPanel;
	public GameObject CSPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (CSPanel.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				CSPanel.gameObject.SetActive(false);
			} else if (configPanel.GetComponent<Animator> ().GetBool ("isHide")) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				// Because this toggles, a second Escape closes the quit panel that the first one
				// opened.
				quitPanel.gameObject.SetActive (!quitPanel.gameObject.activeSelf);
			} else {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (23);
				closeButton.onClick.Invoke ();
			}
		}
	}

	public void onEscape () {
	}
}
