/*
 * Confirm button of the same error dialog. Each frame it takes its label from err.url_button and
 * hides when that is empty, and it moves left while the cancel button is visible. On click it may
 * open err.url, then fades the music and lowers the curtain to Maintenance when show_alert is set,
 * or to Title otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MaintainYesButton : MonoBehaviour {

	public Text text;
	public Button button;
	public RectTransform rect;
	public GameObject cancel;

   

	// Use this for initialization
	void Start () {
		// The added listener reads err.url when the button is clicked, not when the listener is
		// added.
		if (SystemManagerSingleton.err != null) {
			if (SystemManagerSingleton.err.url_flg && SystemManagerSingleton.err.url != string.Empty) {
				UnityEvent unE = button.onClick;
				unE.AddListener (delegate {
					Application.OpenURL (SystemManagerSingleton.err.url);
				});
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
		if (cancel.activeSelf) {
			rect.anchoredPosition3D = new Vector2 (-120f, -200f);
		} else {
			rect.anchoredPosition3D = new Vector2 (0f, -200f);
		}

		if (!string.IsNullOrEmpty (SystemManagerSingleton.err.url_button)) {
			text.text = SystemManagerSingleton.err.url_button;

		}
		else {
            // Once the object is inactive this Update stops running, so the button stays hidden
            // even if url_button is set later.
            gameObject.SetActive (false);
		}
	}

	public void Click(){

        if (SystemManagerSingleton.err.url_flg && SystemManagerSingleton.err.url != string.Empty)
        {
            Application.OpenURL(SystemManagerSingleton.err.url);
        }
            
		if (SystemManagerSingleton.err.show_alert) {
			MoveScene ("Maintenance");
        } else {
			MoveScene ("Title");
		}
	}

	private void MoveScene( string nextScene )
	{
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime( SoundPlayer.BgmFade.Out, 0.5f, 0 );

		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene( nextScene );
	}
}
