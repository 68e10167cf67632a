/*
 * Drives a tutorial archer through one fixed sequence: enter, charge, flash, attack, then leave.
 * Start places it with EnemyInitializePosition and a vertical offset. Each frame, UpdateNormal
 * advances a small state machine, using moveStatus for entering and leaving and attackStatus for
 * the attack phases. Each phase change stores the timer value so the next phase can count elapsed
 * frames. The Play*Animation methods pick a clip by dir and mirror the RIGHT clips with a negative
 * x scale.
 */
using UnityEngine;

public class A_Archer_Tutorial : Actor
{
    void Start()
    {
        EnemyInitializePosition();

        //出撃中にする
        moveStatus = MOVESTATUS.INWORK;

        // 初期化
        Cordinate = actorRectTraComponent.anchoredPosition3D;

        // 位置調整
        Cordinate.y += yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }

    /// <summary>
    /// UpdateNormal runs only while SystemManagerSingleton.pauseFlg is true; when it is false the
    /// empty UpdatePause runs and the archer does nothing that frame.
    /// </summary>
    void Update()
    {
        // ポーズ中はPause関数
        if (!SystemManagerSingleton.pauseFlg)
            UpdatePause();
        // 通常時はNormal関数
        else
            UpdateNormal();
    }

    /// <summary>
    /// Only one branch of the else-if chain runs per frame, so each phase change takes effect on
    /// the next frame; the sibling index at the end is set every frame whichever branch ran.
    /// </summary>
    protected override void UpdateNormal()
    {
        //入場中
        if (moveStatus == MOVESTATUS.INWORK)
        {
            // The charge branch below starts only once moveStatus is WAIT, and this method never
            // sets WAIT itself.
            InWork();
            PlayInAnimation();
        }
        // 動きに応じた処理
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE)
        {
            // 次の状態へ
            attackStatus = ATTACKSTATUS.CHARGE;
            // アニメーション
            PlayChargeAnimation();
            // この時のtimerを記録
            waitStartFrame = timer;
            effectFlg = true;
        }
        // waitDurationフレーム待機したら矢を射てるようにする
        else if (attackStatus == ATTACKSTATUS.CHARGE
          && timer - waitStartFrame > waitDuration)
        {
            // 次の状態へ
            attackStatus = ATTACKSTATUS.FLASH;
            // The wait test is strictly greater, while the flash and attack tests use >=: with
            // waitDuration 30 and a charge started at timer 100, the flash starts at timer 131.
            PlayFlashAnimation();
            // この時のtimerを記録
            flashStartFrame = timer;
          
        }
        else if (attackStatus == ATTACKSTATUS.FLASH
          && timer - flashStartFrame >= flashDuration)
        {
            // 次の状態へ
            attackStatus = ATTACKSTATUS.ATTACK;

            PlayAttackAnimation();
            // この時のtimerを記録
            attackStartFrame = timer;
        }
        // attackDurationだけフレームが経過したら移動可能にする
        else if (attackStatus == ATTACKSTATUS.ATTACK
          && timer - attackStartFrame >= attackDuration
          && moveStatus == MOVESTATUS.WAIT)
        {
            // The attack branch also requires WAIT, so after this change it no longer matches and
            // later frames fall through to the EXITWORK branch.
            moveStatus = MOVESTATUS.EXITWORK;
        }
        //退場中
        else if (moveStatus == MOVESTATUS.EXITWORK)
        {
            ExitWork();
            PlayExitAnimation();
        }
        // The index is the parent's index minus 2 minus (6 - y + x), with both coordinates
        // truncated to int. For cell (2,5) that gives 6 - 5 + 2 = 3, so the index is the parent's
        // minus 5. A higher y or a lower x gives a larger index, which Unity UI draws later, on
        // top.
        actorRectTraComponent.SetSiblingIndex(_parent.GetSiblingIndex() - 2 - (6 - (int)nowUvPos.y + (int)nowUvPos.x));
    }

    protected override void UpdatePause()
    {

    }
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
                // Only the RIGHT case sets the scale; the other cases keep whatever scale was set
                // last.
                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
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
                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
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
                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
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
                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftAttack"));
                break;
        }
    }
    private void PlayExitAnimation()
    {
        switch (dir)
        {
            case DIR.DOWN:
                // Leaving plays the opposite direction's walk clip. A RIGHT archer walks back
                // unmirrored with LeftMove, and a LEFT archer walks back mirrored with RightMove.
                motionAnimator.Play(Animator.StringToHash("UpMove"));
                break;
            case DIR.UP:
                motionAnimator.Play(Animator.StringToHash("DownMove"));
                break;
            case DIR.RIGHT:
                motionAnimator.Play(Animator.StringToHash("LeftMove"));
                actorRectTraComponent.localScale = new Vector3(1, 1, 1);
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("RightMove"));
                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);
                break;
        }
    }
}
