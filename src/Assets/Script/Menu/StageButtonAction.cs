/*
 * Controls one stage-select button, which is usable only when enough clears unlock its stageNo and
 * no other lock-aware button holds the shared lock. A press records the tap point. Leaving the
 * button, or dragging more than 10 units, cancels the press through exitLock, so a scroll does not
 * pick a stage. Release schedules the same 0.3 second lock release as the other buttons, and Click
 * stores the stage number and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageButtonAction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler,IDragHandler {


    Button buttonComponent;

    public int stageNo;

    private Vector2 defaultTapPos = new Vector2();
    private bool exitLock = false;

    void Start() {
        buttonComponent = GetComponent<Button>();
        
        
        // Each six clears unlock one more stage. With clearCount 13, integer division gives 13/6 =
        // 2, so stages 0 to 2 are usable.
        if (SystemManagerSingleton.clearCount  / 6 >= stageNo) {

            if (SystemManagerSingleton.lockButton == null || SystemManagerSingleton.lockButton == buttonComponent) {
                if (!SystemManagerSingleton.isJustAfterClick && !CurtainManagerSingleton.isMoving()) {
                    buttonComponent.interactable = true;

                }
                else {
                    buttonComponent.interactable = false;
                }


            }
            else {
                buttonComponent.interactable = false;
            }
        }
        else {
            buttonComponent.interactable = false;
        }


    }
    
    void Update() {
        

        // Rechecked every frame, so lock and transition changes take effect at once.
        if (SystemManagerSingleton.clearCount  / 6 >= stageNo) {

            if (SystemManagerSingleton.lockButton == null || SystemManagerSingleton.lockButton == buttonComponent) {
                if (!SystemManagerSingleton.isJustAfterClick && !CurtainManagerSingleton.isMoving()) {
                    buttonComponent.interactable = true ;


                    
                    // exitLock overrides the enable, so a cancelled press stays disabled until the
                    // next pointer down clears it.
                    if (exitLock) {
                        buttonComponent.interactable = false ;
                    }
                }
                else {
                    buttonComponent.interactable = false;
                }


            }
            else {

                buttonComponent.interactable = false;

            }


        }
        else {
            buttonComponent.interactable = false;
        }


        // Every button other than the selected stage is re-enabled and drawn at full opacity.
        if (stageNo != SystemManagerSingleton.stageNo) {
            buttonComponent.enabled = true;
            
            gameObject.GetComponent<Image>().color=new Color(1,1,1,1);
        }
    }

    public void Click() {

        

        // stageNo is stored whether or not the button is interactable; only the sound depends on
        // that check.
        SystemManagerSingleton.stageNo = stageNo;

        if (buttonComponent.interactable) {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(4);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // exitLock is reset on every press, but the lock and tap position are taken only when the
        // lock is free.
        exitLock = false;
        if (SystemManagerSingleton.lockButton == null) {
            
            SystemManagerSingleton.lockButton = buttonComponent;
            defaultTapPos = new Vector2(eventData.position.x, eventData.position.y);
        }

    }

    public void OnPointerUp(PointerEventData eventData) {
        if (SystemManagerSingleton.lockButton == buttonComponent) {
            Invoke("ReleaseButtonLock", 0.3f);
            SystemManagerSingleton.isJustAfterClick = true;
            // clickFlg is raised only for a release that exit or drag has not cancelled.
            if (buttonComponent.interactable) {
                SystemManagerSingleton.clickFlg = true;
            }
        }

    }

    public void OnPointerExit(PointerEventData eventData) {
        
        buttonComponent.interactable = false;
        exitLock = true;
    }

    public void OnDrag(PointerEventData eventData) {
        // The drag tolerance is 10 units from the press point. Moving from (100,200) to (106,209)
        // covers about 10.8 units, which is enough to cancel.
        if ((defaultTapPos - eventData.position).magnitude > 10) {
            buttonComponent.interactable = false;
            exitLock = true;

        }

    }


    void ReleaseButtonLock() {
        SystemManagerSingleton.lockButton = null;
        SystemManagerSingleton.isJustAfterClick = false;
    }
}
