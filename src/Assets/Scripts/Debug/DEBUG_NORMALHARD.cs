using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Click toggles SystemManagerSingleton.hardFlg, and Update writes "Hard" or "Normal" into the
/// optional label every frame.
/// </summary>
public class DEBUG_NORMALHARD : MonoBehaviour {

	public Text text;

	void Update(){
		if (SystemManagerSingleton.hardFlg) {
			if (text) {
				text.text = "Hard";
			}
		} else if (text) {
			text.text = "Normal";
		}
	}

	public void Click(){
		SystemManagerSingleton.hardFlg = !SystemManagerSingleton.hardFlg;
	}
}
