/*
 * Moves a slime between two fixed points depending on which side of zero the finger's x position
 * lies. SystemManagerSingleton.isSwipeReverse flips which side counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlimeDouble:MonoBehaviour{

	public Animator anim;
	public RectTransform rect;
	public GameObject finger;
	bool moved;


	void Start(){
		rect.anchoredPosition3D = new Vector3(0,0);
	}

	void OnEnable(){
		anim.Play(Animator.StringToHash("LeftStay"));
	}

	void Update () {
		if(SystemManagerSingleton.isSwipeReverse){
			if(finger.GetComponent<RectTransform>().anchoredPosition.x < 0){
				rect.anchoredPosition3D = new Vector3(100,30);
				moved = false;
			}else if(!moved){
				anim.Play(Animator.StringToHash("Left"));
				rect.anchoredPosition3D = new Vector3(-100,30);
				moved = true;
			}
		}else{
			if(finger.GetComponent<RectTransform>().anchoredPosition.x > 0){
				rect.anchoredPosition3D = new Vector3(100,30);
				moved = false;
			}else if(!moved){
				anim.Play(Animator.StringToHash("Left"));
				rect.anchoredPosition3D = new Vector3(-100,30);
				moved = true;
			}
		}

	}
}
