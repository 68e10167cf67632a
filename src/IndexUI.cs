/*
 * Sets the label beside the counter each frame: a fixed text in CLASSIC mode, SCORE otherwise, and
 * a third text that overrides both when stageNo is 7 and stageId is 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndexUI : MonoBehaviour {

	private Text instance;

	// Use this for initialization
	void Start () {
		instance = this.gameObject.GetComponent<Text>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC )
		{
			instance.text = "剩下";
		}
		else
		{
			instance.text = "SCORE";
		}

        if( SystemManagerSingleton.stageNo    == 7 && 
            SystemManagerSingleton.stageId    == 5 ) {
            instance.text = "魔王剩下的H";
        }
    }
}
