/*
 * Shows this object only when clearCount reaches six per stage up to the current one. For example,
 * stageNo 2 requires a clearCount of at least 18. The check runs on Awake and on each click.
 */
using UnityEngine;

public class DisplayRankingButton : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		SetDisplay ();
	}

	public void OnClick(){
		SetDisplay ();
	}

	void SetDisplay(){
		if( (SystemManagerSingleton.stageNo+1) * 6 <= SystemManagerSingleton.clearCount ){
			gameObject.SetActive ( true );
		}else{
			gameObject.SetActive (false);
		}
	}
}
