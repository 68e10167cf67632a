using UnityEngine;

public class FlickAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Chosen every frame so toggling isSwipeReverse switches the shown direction at once.
		if ( SystemManagerSingleton.isSwipeReverse )
		{
			this.GetComponent<Animator>().Play( Animator.StringToHash( "swipeRight" ) );
		}
		else
		{
			this.GetComponent<Animator>().Play( Animator.StringToHash( "swipeLeft" ) );
		}
	}
}
