/*
 * Lets only one button be held at a time. A press while nothing is locked sets clickFlg and stores
 * this button in the shared lockButton. A release clears the lock only if this button holds it.
 * Each frame, every instance other than the lock holder stays non-interactable until the lock is
 * released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NoMoveButtonEvent : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler{
	public UnityEngine.UI.Button button;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(SystemManagerSingleton.lockButton!=null && SystemManagerSingleton.lockButton!=this.button ){
			button.interactable = false;
		}else{
			button.interactable = true;
		}
	}
		
	public  void	OnPointerDown(PointerEventData eventData){
		if (SystemManagerSingleton.lockButton == null) {
			SystemManagerSingleton.clickFlg = true;
			SystemManagerSingleton.lockButton = this.button;
		}
	}

	public void OnPointerUp(PointerEventData eventData){
		if (SystemManagerSingleton.lockButton == this.button) {
			SystemManagerSingleton.lockButton = null;
		}
	}
}
