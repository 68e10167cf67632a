using UnityEngine;
using UnityEngine.UI;

public class DEBUG_INVISIBLEBUTTON : MonoBehaviour {

	public Text text;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Refreshed every frame so the label follows the flag even when it is changed elsewhere.
		if(SystemManagerSingleton.InvisibleMode){
			text.text="玩家处于无敌模式";
		}else{
			text.text="玩家处于普通模式";
		}
	
	}

	public void Click(){
		SystemManagerSingleton.InvisibleMode = !SystemManagerSingleton.InvisibleMode;
	}
}
