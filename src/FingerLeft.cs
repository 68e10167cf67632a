/*
 * Replays the swipeLeft animation on the assigned Animator every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FingerLeft:MonoBehaviour{

	public Animator anim;


	void Start(){
		
	}

	void Update () {
		anim.Play(Animator.StringToHash("swipeLeft"));
	}

}
