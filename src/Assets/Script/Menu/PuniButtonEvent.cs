/*
 * Gives a UI button a press animation that grows and shrinks it, and shares one global button lock
 * with the other menu handlers. Only the first button pressed reacts until the lock is released.
 * Pointer down grows the rect by 10 units over puniTime. Pointer up shrinks it back and schedules
 * ReleaseButtonLock after 0.3 seconds. Update animates the size and sets interactability each
 * frame from lockButton, isJustAfterClick, the curtain state and the share state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PuniButtonEvent : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public RectTransform rect;

    private Vector3 defSize;
    /// <summary>
    /// The grown size is the starting size plus 10 on both axes.
    /// </summary>
    private Vector3 bigSize;
    public Button button;
    private bool isScalingDown=false;
    private bool isScalingUp = false;
    private float puniTime = 0.1f;





    void Start() {
        defSize = new Vector3(rect.sizeDelta.x, rect.sizeDelta.y);
        bigSize = new Vector3(rect.sizeDelta.x+10, rect.sizeDelta.y+10);
    }
	
	void Update () {

        if (isScalingUp) {

            // The rate is 10/puniTime units per second. With puniTime 0.1 that is 100 per second,
            // so the +10 target is reached in about 0.1 s, and any overshoot is clamped below.
            rect.sizeDelta += new Vector2(10/puniTime* Time.deltaTime,10 / puniTime * Time.deltaTime);

            // Only x is checked; y grows at the same rate, so both reach the bound on the same
            // frame.
            if (rect.sizeDelta.x > bigSize.x) {
                rect.sizeDelta = new Vector2(bigSize.x, bigSize.y);
                isScalingUp = false;
            }

        }

        if (isScalingDown) {
            rect.sizeDelta -= new Vector2(10 / puniTime * Time.deltaTime, 10 / puniTime * Time.deltaTime);

            if (rect.sizeDelta.x < defSize.x) {
                rect.sizeDelta = new Vector2(defSize.x, defSize.y);
                isScalingDown = false;
            }
        }

        // If another button holds the lock, or a click, scene transition or share is in progress,
        // this button is disabled. It is also snapped back to its default size, with both
        // animations stopped.
        if (SystemManagerSingleton.lockButton == null || SystemManagerSingleton.lockButton == button) {
            if (!SystemManagerSingleton.isJustAfterClick && !CurtainManagerSingleton.isMoving() && !MyTwitterShare.isClicked) {
                button.interactable = true;

            }
            else {
                button.interactable = false;

                rect.sizeDelta = new Vector2(defSize.x, defSize.y);
                isScalingUp = false;
                isScalingDown = false;
            }

        }
        else {
            button.interactable = false;

            rect.sizeDelta = new Vector2(defSize.x, defSize.y);
            isScalingUp = false;
            isScalingDown = false;
            

        }



    }

    public void OnPointerDown(PointerEventData eventData) {
        // Takes the lock only when it is free, so pressing a second button at the same time does
        // nothing.
        if (SystemManagerSingleton.lockButton == null) {
            SystemManagerSingleton.clickFlg = true;
            SystemManagerSingleton.lockButton = button;
            isScalingUp = true;
            isScalingDown = false;
        }

    }

    public void OnPointerUp(PointerEventData eventData) {
        // Only the lock holder releases. isJustAfterClick keeps every lock-aware button disabled
        // during the 0.3 s delay.
        if (SystemManagerSingleton.lockButton == button) {
            Invoke("ReleaseButtonLock", 0.3f);
            
            isScalingUp = false;
            isScalingDown = true;
            SystemManagerSingleton.isJustAfterClick = true;
        }

    }

    void ReleaseButtonLock() {
        SystemManagerSingleton.lockButton = null;
        SystemManagerSingleton.isJustAfterClick = false;
    }

    public void OnApplicationFocus(bool isFocus) {
        // Any focus change also schedules the release, which clears the lock even if pointer up
        // never arrived.
        Invoke("ReleaseButtonLock", 0.3f);

        isScalingUp = false;
        isScalingDown = true;
        SystemManagerSingleton.isJustAfterClick = true;

    }
}
