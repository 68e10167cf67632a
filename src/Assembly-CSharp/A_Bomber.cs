/*
 * Drives a bomber enemy through a fixed sequence: it enters the board, charges, flashes, attacks,
 * then leaves the way it came. Update runs UpdateNormal each frame unless
 * SystemManagerSingleton.pauseFlg is set. UpdateNormal walks moveStatus and attackStatus through
 * an else-if chain, so at most one transition happens per frame. Each phase's length is the
 * difference between the inherited timer and the start frame saved when that phase began. Each
 * Play*Animation method picks a clip by dir and mirrors the sprite with a negative x scale for
 * rightward motion.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Bomber : Actor 
{
	// Use this for initialization
	void Start ()
    {
        // Copy the parent's scale before positioning so the actor matches the board's scale.
        actorRectTraComponent.localScale = _parent.localScale;

        EnemyInitializePosition();

        Cordinate = actorRectTraComponent.anchoredPosition3D;

        // Cordinate is read back from the transform, so this offset is added on top of whatever
        // EnemyInitializePosition placed.
        Cordinate.y += yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = Cordinate;

        //スタート時にInWorkにする
        moveStatus = MOVESTATUS.INWORK;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Paused frames call UpdatePause, which does nothing here, so state and animation hold
        // still.
        if(!SystemManagerSingleton.pauseFlg)
        {
            UpdateNormal();
        }
        else
        {
            UpdatePause();
        }
	}

    protected override void UpdateNormal() 
    {
        // Only one branch runs per frame. While INWORK, the entry move and its clip repeat every
        // frame, and the charge branch needs moveStatus to be WAIT.
        if (moveStatus == MOVESTATUS.INWORK)
        {
            InWork();

            PlayInAnimation();
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE)
        {
            // Requiring attackStatus NONE makes charging start once. After that this branch is
            // skipped even though moveStatus stays WAIT.
            attackStatus = ATTACKSTATUS.CHARGE;

            PlayChargeAnimation();

            //ホールドの開始フレームを保存する
            waitStartFrame = timer;

            //エフェクト再生フラグ
            effectFlg = true;
        }
        else if (attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration)
        {
            // The strict > delays the flash by one frame compared with a >= test. With
            // waitStartFrame 100 and waitDuration 30, FLASH begins at timer 131. With
            // flashDuration 10, ATTACK then begins at 141.
            attackStatus = ATTACKSTATUS.FLASH;

            PlayFlashAnimation();

            //フラッシュの開始フレームを保存する
            flashStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration)
        {
            attackStatus = ATTACKSTATUS.ATTACK;

            PlayAttackAnimation();

            attackStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus == MOVESTATUS.WAIT)
        {
            // This needs moveStatus to still be WAIT, so it fires once. From then on the EXITWORK
            // branch runs ExitWork and the exit clip every frame.
            moveStatus = MOVESTATUS.EXITWORK;
        }
        else if (moveStatus == MOVESTATUS.EXITWORK)
        {
            ExitWork();

            PlayExitAnimation();
        }

        // Alpha is refreshed from getStageDistanceRate on every unpaused frame, in every phase.
        // RGB stays white, so the sprite's own colours are untouched.
        actorImageComponent.color = new Color(1, 1, 1, getStageDistanceRate());
    }

    protected override void UpdatePause()
    {

    }

    //移動アニメーション
    private void PlayInAnimation()
    {
        // The RIGHT case flips the rect with x scale -1, and no other case here resets it to 1, so
        // the flip carries into later phases.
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

                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);

                break;

            case DIR.LEFT:

                motionAnimator.Play(Animator.StringToHash("LeftMove"));

                break;

            default:

                break;
        }
    }

    //チャージアニメーション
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

            // An unlisted dir plays nothing, leaving the current clip running.
            default:

                break;
        }
    }

    //フラッシュアニメーション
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

            default:

                break;
        }
    }

    //アタックアニメーション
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

            default:

                break;
        }
    }

    //退場アニメーション
    private void PlayExitAnimation()
    {
        // Exit plays the opposite direction's move clip so the bomber retreats along its entry
        // path. Scale is set in both horizontal cases because earlier phases left RIGHT mirrored
        // at -1.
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

                actorRectTraComponent.localScale = new Vector3(1, 1, 1);

                break;

            case DIR.LEFT:

                motionAnimator.Play(Animator.StringToHash("RightMove"));

                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);

                break;

            default:

                break;
        }
    }

}
