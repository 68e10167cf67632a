/*
 * Click handler that flips the global swipe-reverse flag; this does not write it to save data.
 */
using UnityEngine;

public class DEBUG_FlickReverse : MonoBehaviour {

	public void Click(){
		SystemManagerSingleton.isSwipeReverse = !SystemManagerSingleton.isSwipeReverse;
	}
}
