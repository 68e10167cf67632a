/*
 * Drives a tutorial knight through one scripted visit: it is placed on the board in Start, then
 * each frame UpdateNormal advances a chain of states from walking in, through charge, flash and
 * attack, to walking out. moveStatus and attackStatus are the shared state that the else-if chain
 * reads and writes, with timer compared against the recorded start frames to time each phase. The
 * Play*Animation helpers pick a clip by dir, and the right-facing cases also mirror the actor by
 * setting localScale.x to -1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 騎士特化の挙動を作る
/// </summary>

public class A_Knight_Tutorial : Actor
{
    // Start is called before the first frame update
    void Start()
    {
        // Placement must happen before the first Update so that the walk-in starts from the
        // converted board position.
        EnemyInitializePosition();
        //仕事開始指示も追加する。
        moveStatus = MOVESTATUS.INWORK;

    }

    // Update is called once per frame
    void Update()
    {
        // UpdateNormal runs only while SystemManagerSingleton.pauseFlg is true; otherwise the
        // empty UpdatePause runs and no state or timer check advances.
        if (SystemManagerSingleton.pauseFlg)
        {
            UpdateNormal();
        }
        else
        {
            UpdatePause();
        }
    }

    /// <summary>
    /// 通常時
    /// </summary>
    protected override void UpdateNormal()
    {
        // Exactly one branch runs per frame, and the order matters: each later branch relies on
        // the earlier ones having already failed. Nothing in this class sets WAIT, so the charge
        // branch starts only once moveStatus becomes WAIT by other means.
        if (moveStatus == MOVESTATUS.INWORK)
        {
            InWork();
            PlayInAnimation();
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE)
        {
            // This branch is entered once, because attackStatus leaves NONE here; waitStartFrame
            // is the reference point for the charge timing.
            attackStatus = ATTACKSTATUS.CHARGE;
            PlayChargeAnimation();
            waitStartFrame = timer;
            effectFlg = true;
        }
        else if (attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration)
        {
            // The check uses a strict comparison, so with waitStartFrame 100 and waitDuration 30
            // the flash starts when timer reaches 131 or more.
            attackStatus = ATTACKSTATUS.FLASH;
            PlayFlashAnimation();
            flashStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration)
        {
            // The check uses >=, so with flashStartFrame 131 and flashDuration 10 the attack
            // starts at timer 141.
            attackStatus = ATTACKSTATUS.ATTACK;
            PlayAttackAnimation();
            attackStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus == MOVESTATUS.WAIT)
        {
            // Requiring WAIT keeps this branch from firing again after the switch. On later frames
            // attackStatus is still ATTACK, but this condition fails and control falls through to
            // the EXITWORK branch.
            moveStatus = MOVESTATUS.EXITWORK;
        }
        else if(moveStatus == MOVESTATUS.EXITWORK)
        {
            // Runs every remaining frame, replaying the exit clip each time.
            ExitWork();
            PlayExitAnimation();
        }
    }

    /// <summary>
    /// ポーズ中
    /// </summary>
    protected override void UpdatePause()
    {
    }

    /// <summary>
    /// Plays the movement clip for the facing direction. The RIGHT case also sets a horizontal
    /// mirror of -1, which stays in effect for the later phases.
    /// </summary>
    private void PlayInAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                motionAnimator.Play(Animator.StringToHash("DownMove"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("UpMove"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("RightMove"));
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftMove"));
                break;
        }
    }
    private void PlayChargeAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                motionAnimator.Play(Animator.StringToHash("DownCharge"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("UpCharge"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("RightCharge"));
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftCharge"));
                break;
        }
    }
    private void PlayFlashAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                motionAnimator.Play(Animator.StringToHash("DownFlash"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("UpFlash"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("RightFlash"));
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftFlash"));
                break;
        }
    }
    private void PlayAttackAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                motionAnimator.Play(Animator.StringToHash("DownAttack"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("UpAttack"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("RightAttack"));
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftAttack"));
                break;
        }
    }
    /// <summary>
    /// Walks back the opposite way: each direction plays its reverse clip. RIGHT restores a scale
    /// of 1, and LEFT sets it to -1, matching the mirroring that the RightMove clip gets elsewhere.
    /// </summary>
    private void PlayExitAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                motionAnimator.Play(Animator.StringToHash("UpMove"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("DownMove"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("LeftMove"));
                actorRectTraComponent.localScale = new Vector3(1f, 1f, 1f);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("RightMove"));
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                break;
        }
    }
}
