/*
 * While finger x is above 0 the slime stays at x -100. Otherwise it plays Right once and moves to
 * x 100, with moved preventing replays.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlimeRight:MonoBehaviour{
	public Animator anim;
	public RectTransform rect;
	public GameObject finger;
	bool moved;


	void Start(){

	}

	void Update () {
		if(finger.GetComponent<RectTransform>().anchoredPosition.x > 0){
			rect.anchoredPosition3D = new Vector3(-100,50);
			moved = false;
		}else if(!moved){
			anim.Play(Animator.StringToHash("Right"));
			rect.anchoredPosition3D = new Vector3(100,50);
			moved = true;
		}
	}

}
