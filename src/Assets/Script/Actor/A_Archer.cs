/*
 * Drives one enemy archer on a UI canvas through a fixed sequence: it walks in, charges, flashes,
 * attacks, then walks back out. UpdateNormal picks each phase per frame from the inherited
 * moveStatus and attackStatus fields. Phase lengths are measured against the inherited timer,
 * using start values recorded when each phase begins. Each phase plays an animator state chosen
 * from dir, and right-facing states mirror the sprite by flipping localScale.x. Nothing advances
 * while SystemManagerSingleton.pauseFlg is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Archer : Actor {
    
    void Start() {
        
        // After the shared enemy placement, the actor enters its walk-in phase and is raised by
        // yPositionCoordinate. The position is read, changed and written back because
        // anchoredPosition3D returns a struct copy.
        EnemyInitializePosition();

        moveStatus = MOVESTATUS.INWORK;
        Cordinate = actorRectTraComponent.anchoredPosition3D;
        Cordinate.y = Cordinate.y + yPositionCoordinate;
        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }

    void Update() {
        if (!SystemManagerSingleton.pauseFlg) {
            UpdateNormal();
        }
        else {
            UpdatePause();
        }
    }

    protected override void UpdateNormal() {

        // The branches form one else-if chain, so at most one phase change happens per frame, and
        // the next phase starts on a later frame.
        if (moveStatus == MOVESTATUS.INWORK) {
            InWork();
            PlayInAnimation();
        }
        else if (moveStatus == MOVESTATUS.WAIT&&attackStatus == ATTACKSTATUS.NONE ) {
            // Entering WAIT with no attack in progress starts the charge; waitStartFrame anchors
            // the charge length and effectFlg is set.
            attackStatus = ATTACKSTATUS.CHARGE;
            PlayChargeAnimation();
            waitStartFrame = timer;

            effectFlg = true;

        }else if(attackStatus == ATTACKSTATUS.CHARGE&&timer-waitStartFrame>waitDuration) {
            attackStatus = ATTACKSTATUS.FLASH;
            PlayFlashAnimation();
            flashStartFrame = timer;

        }else if (attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration) {
            attackStatus = ATTACKSTATUS.ATTACK;
            PlayAttackAnimation();
            attackStartFrame = timer;

        }else if (attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus == MOVESTATUS.WAIT) {
            moveStatus = MOVESTATUS.EXITWORK;

        }else if (moveStatus == MOVESTATUS.EXITWORK) {
            // Runs on every frame of the exit phase, so the exit animation state is requested
            // again each frame.
            ExitWork();
            PlayExitAnimation();
        }

        // Alpha follows getStageDistanceRate on every unpaused frame, whatever the phase.
        actorImageComponent.color = new Color(1, 1, 1, getStageDistanceRate());
    }

    /// <summary>
    /// Left empty, so while paused the phase, timers and alpha all stay as they were.
    /// </summary>
    protected override void UpdatePause() {

    }

    

    
    /// <summary>
    /// Only RIGHT sets localScale.x to -1 to mirror the sprite; LEFT keeps whatever scale is
    /// already set.
    /// </summary>
    private void PlayInAnimation() {
        if (dir == DIR.DOWN) {
            motionAnimator.Play(Animator.StringToHash("DownMove"));
        }
        else if (dir == DIR.UP) {
            motionAnimator.Play(Animator.StringToHash("UpMove"));
        }
        else if (dir == DIR.RIGHT) {
            motionAnimator.Play(Animator.StringToHash("RightMove"));
            actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
        }
        else if (dir == DIR.LEFT) {
            motionAnimator.Play(Animator.StringToHash("LeftMove"));
        }

    }

    private void PlayChargeAnimation() {
        if (dir == DIR.DOWN) {
            motionAnimator.Play(Animator.StringToHash("DownCharge"));
        }
        else if (dir == DIR.UP) {
            motionAnimator.Play(Animator.StringToHash("UpCharge"));
        }
        else if (dir == DIR.RIGHT) {
            motionAnimator.Play(Animator.StringToHash("RightCharge"));
            actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
        }
        else if (dir == DIR.LEFT) {
            motionAnimator.Play(Animator.StringToHash("LeftCharge"));
        }

    }

    private void PlayFlashAnimation() {
        if (dir == DIR.DOWN) {
            motionAnimator.Play(Animator.StringToHash("DownFlash"));
        }
        else if (dir == DIR.UP) {
            motionAnimator.Play(Animator.StringToHash("UpFlash"));
        }
        else if (dir == DIR.RIGHT) {
            motionAnimator.Play(Animator.StringToHash("RightFlash"));
            actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
        }
        else if (dir == DIR.LEFT) {
            motionAnimator.Play(Animator.StringToHash("LeftFlash"));
        }

    }

    private void PlayAttackAnimation() {
        if (dir == DIR.DOWN) {
            motionAnimator.Play(Animator.StringToHash("DownAttack"));
        }
        else if (dir == DIR.UP) {
            motionAnimator.Play(Animator.StringToHash("UpAttack"));
        }
        else if (dir == DIR.RIGHT) {
            motionAnimator.Play(Animator.StringToHash("RightAttack"));
            actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
        }
        else if (dir == DIR.LEFT) {
            motionAnimator.Play(Animator.StringToHash("LeftAttack"));
        }

    }

    /// <summary>
    /// Walking out plays the opposite direction's move state. An archer that came in facing right
    /// is reset to scale 1, and one that came in facing left is mirrored to -1, so each turns back
    /// the way it came.
    /// </summary>
    private void PlayExitAnimation() {
        if (dir == DIR.DOWN) {
            motionAnimator.Play(Animator.StringToHash("UpMove"));
        }
        else if (dir == DIR.UP) {
            motionAnimator.Play(Animator.StringToHash("DownMove"));
        }
        else if (dir == DIR.RIGHT) {
            motionAnimator.Play(Animator.StringToHash("LeftMove"));
            actorRectTraComponent.localScale = new Vector3(1, 1, 1);
        }
        else if (dir == DIR.LEFT) {
            motionAnimator.Play(Animator.StringToHash("RightMove"));
            actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
        }

    }
}
