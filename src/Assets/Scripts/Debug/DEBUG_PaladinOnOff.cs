using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Click toggles SystemManagerSingleton.paladinFlg, and Update writes the matching on or off text
/// into the optional label every frame.
/// </summary>
public class DEBUG_PaladinOnOff : MonoBehaviour {

	public Text text;

	void Update(){
		if (SystemManagerSingleton.paladinFlg) {
			if (text) {
				text.text = "予備動作on";
			}
		} else if (text) {
			text.text = "予備動作off";
		}
	}

	public void Click(){
		SystemManagerSingleton.paladinFlg = !SystemManagerSingleton.paladinFlg;
	}
}
