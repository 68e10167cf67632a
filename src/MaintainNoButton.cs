/*
 * Cancel button of an error dialog driven by SystemManagerSingleton.err: it hides when
 * cancel_button is empty or null and otherwise shows that text as its label. It moves right while
 * the yes button is visible. On click it fades the music and lowers the curtain, going to Title,
 * or quitting the app when show_alert is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaintainNoButton : MonoBehaviour {
	public Text text;
	public Button button;
	public RectTransform rect;
	public GameObject yes;

	// Use this for initialization
	void Start () {
		if (SystemManagerSingleton.err.cancel_button == "" || SystemManagerSingleton.err.cancel_button == null) {
			gameObject.SetActive (false);
		}else{
			text.text = SystemManagerSingleton.err.cancel_button;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (yes.activeSelf) {
			// The offset of 120 pairs with the yes button's -120 so the two sit side by side; when
			// alone it is centered.
			rect.anchoredPosition3D = new Vector2 (120f, -200f);
		} else {
			rect.anchoredPosition3D = new Vector2 (0f, -200f);
		}
	}

	public void Click(){
		
		string scene;

		if (!SystemManagerSingleton.err.show_alert) {
			scene = "Title";
		} else {
			scene = "Death";
		}
		MoveScene (scene);
	}
	
	private void MoveScene( string nextScene )
	{
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime( SoundPlayer.BgmFade.Out, 0.5f, 0 );
		SystemManagerSingleton.pauseFlg = false;

		//ゲームをきる
		if (nextScene != "Death") {
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene (nextScene);
		} else {
			// "Death" is never loaded; it is mapped to the curtain's "Quit" path, which exits the
			// application.
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene ("Quit");
		}
	}
}
