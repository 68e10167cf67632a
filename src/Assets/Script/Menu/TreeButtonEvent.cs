/*
 * Scales a button to 110% while it is held and uses the same shared lock as the other menu
 * buttons. A press takes the lock when it is free; release restores the scale and frees the lock
 * 0.3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TreeButtonEvent : MonoBehaviour ,IPointerDownHandler, IPointerUpHandler {

    public RectTransform rect;

    private Vector3 defaultScale;
    private Vector3 expandScale;
    public Button button;

    void Awake() {
        // Both scales are captured in Awake, before any press can change the scale.
        defaultScale = rect.localScale;
        expandScale = rect.localScale *1.1f;
    }

    void Start() {

    }

    void Update() {

        // Unlike PuniButtonEvent, this check ignores the share state and never resets the scale.
        if (SystemManagerSingleton.lockButton == null || SystemManagerSingleton.lockButton == button) {
            if (!SystemManagerSingleton.isJustAfterClick && !CurtainManagerSingleton.isMoving()) {
                button.interactable = true;

            }
            else {
                button.interactable = false;
            }

        }
        else {
            button.interactable = false;

        }


    }

    public void OnPointerDown(PointerEventData eventData) {
        if (SystemManagerSingleton.lockButton == null) {
            rect.localScale = expandScale;
            SystemManagerSingleton.clickFlg = true;
            SystemManagerSingleton.lockButton = button;
        }

    }

    public void OnPointerUp(PointerEventData eventData) {
        // The scale is restored on every release, even by a pointer that never held the lock.
        rect.localScale = defaultScale;
        if (SystemManagerSingleton.lockButton == button) {
            Invoke("ReleaseButtonLock", 0.3f);
            SystemManagerSingleton.isJustAfterClick = true;
        }

    }

    void ReleaseButtonLock() {
        SystemManagerSingleton.lockButton = null;
        SystemManagerSingleton.isJustAfterClick = false;
    }

}
