/*
 * Two click handlers that set the global swipe-reverse flag to false for normal swipes or to true
 * for reversed swipes.
 */
using UnityEngine;

public class DEBUG_TutorialAButton : MonoBehaviour {

	public void TEST_NormalButtonClick(){
		SystemManagerSingleton.isSwipeReverse = false;
	}

	public void TEST_ReverseButtonClick(){
		SystemManagerSingleton.isSwipeReverse = true;
	}
}
