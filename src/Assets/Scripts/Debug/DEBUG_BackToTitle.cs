/*
 * Click handler that loads the "Title" scene directly, without any transition.
 */
using UnityEngine;

public class DEBUG_BackToTitle : MonoBehaviour {

	public void Click(){
		Application.LoadLevel("Title");
	}
}
