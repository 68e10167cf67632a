/*
 * Drives a tutorial ninja that appears on a board cell, charges, flashes, attacks and then
 * disappears by marking itself DEAD. Start resolves a cell code to board coordinates, offsets the
 * actor vertically and records when the entrance began. Each unpaused frame, UpdateNormal walks an
 * ordered else-if chain over moveStatus and attackStatus, comparing timer with the stored start
 * frames against the duration fields. The entrance and exit use single clips, while the attack
 * phases pick a clip by dir and mirror the actor for RIGHT.
 */
using UnityEngine;

/// <summary>
/// 忍者特化の挙動を作る
/// </summary>

public class A_Ninja_Tutorial : Actor
{
    /// <summary>
    /// Both durations are in the same units as timer: how long the InWork and ExitWork clips keep
    /// being replayed before the state moves on.
    /// </summary>
    public float inworkDuration;
    public float exitworkDuration;
    /// <summary>
    /// These start frames are recorded when the entrance and exit phases begin and are subtracted
    /// from timer to measure elapsed time.
    /// </summary>
    private float inStartFrame;
    private float exitStartFrame;

    // Start is called before the first frame update
    void Start()
    {
        EnemyInitializePosition();
        //仕事開始指示も追加する。
        inStartFrame = timer;
        moveStatus = MOVESTATUS.INWORK;
        attackStatus = ATTACKSTATUS.NONE;
        // Cell placement has already set anchoredPosition3D, so the y offset is added on top of
        // the converted cell position.
        Cordinate = actorRectTraComponent.anchoredPosition3D;
        Cordinate.y += yPositionCoordinate;
        actorRectTraComponent.anchoredPosition3D = Cordinate;
        actorRectTraComponent.localScale = new Vector3(1f, 1f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (SystemManagerSingleton.pauseFlg)
        {
            // A start frame of zero is treated as unset and is re-seeded from timer on each
            // unpaused frame until it becomes nonzero, so the entrance duration is counted from a
            // real timer value.
            if(inStartFrame == 0)
            {
                inStartFrame = timer;
            }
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
        // The branch order matters, because exactly one branch runs per frame. For example, with
        // inStartFrame 10 and inworkDuration 60, the entrance clip is replayed every frame while
        // timer is below 70, and at 70 or later the state switches to WAIT.
        if (moveStatus == MOVESTATUS.INWORK && timer - inStartFrame < inworkDuration)
        {
            PlayInAnimation();
        }
        else if (moveStatus == MOVESTATUS.INWORK && timer - inStartFrame >= inworkDuration)
        {
            // The wait is timed from entering WAIT, not from the start of the charge, so the
            // charge clip plays during the whole waitDuration.
            moveStatus = MOVESTATUS.WAIT;
            waitStartFrame = timer;
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE)
        {
            // Entered once, because attackStatus leaves NONE here.
            attackStatus = ATTACKSTATUS.CHARGE;
            PlayChargeAnimation();
            effectFlg = true;
        }
        else if (attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration)
        {
            attackStatus = ATTACKSTATUS.FLASH;
            PlayFlashAnimation();
            flashStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration)
        {
            attackStatus = ATTACKSTATUS.ATTACK;
            PlayAttackAnimation();
            attackStartFrame = timer;
        }
        else if (attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus != MOVESTATUS.EXITWORK)
        {
            // Testing that moveStatus is not yet EXITWORK makes this fire once; afterwards the
            // exit branches below take over even though attackStatus stays ATTACK.
            moveStatus = MOVESTATUS.EXITWORK;
            exitStartFrame = timer;
        }
        else if (moveStatus == MOVESTATUS.EXITWORK && timer - exitStartFrame < exitworkDuration)
        {
            // The exit clip is replayed each frame until exitworkDuration has passed since
            // exitStartFrame.
            PlayExitAnimation();
        }
        else if(moveStatus == MOVESTATUS.EXITWORK)
        {
            // Reached on the first frame at or after exitStartFrame plus exitworkDuration, and on
            // every frame after that.
            normalStatus = NORMALSTATUS.DEAD;
        }
    }

    /// <summary>
    /// ポーズ中
    /// </summary>
    protected override void UpdatePause()
    {
    }

    private void PlayInAnimation()
    {
        motionAnimator.Play(Animator.StringToHash("InWork"));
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
                // Mirrors the actor horizontally for right-facing clips; PlayExitAnimation later
                // restores the unmirrored scale.
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                motionAnimator.Play(Animator.StringToHash("RightCharge"));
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
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                motionAnimator.Play(Animator.StringToHash("RightFlash"));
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
                actorRectTraComponent.localScale = new Vector3(-1f, 1f, 1f);
                motionAnimator.Play(Animator.StringToHash("RightAttack"));
                break;
            case DIR.LEFT:
                motionAnimator.Play(Animator.StringToHash("LeftAttack"));
                break;
        }
    }
    private void PlayExitAnimation()
    {
        // Resets any mirroring left by the RIGHT attack phases so that the exit clip plays
        // unmirrored.
        actorRectTraComponent.localScale = new Vector3(1f, 1f, 1f);
        motionAnimator.Play(Animator.StringToHash("ExitWork"));
    }
    
    protected void EnemyInitializePosition()
    {
        // nowUvPos.x holds a cell code when this runs; it is truncated to int and the whole vector
        // is replaced with the board coordinates for that code.
        nowUvPos = calcUVPos((int)nowUvPos.x);

        // The destination is set equal to the start, so both begin on the same cell.
        destUvPos = nowUvPos;

        // The cell is converted to a local position relative to parentSize, and z is forced to 0.
        actorRectTraComponent.anchoredPosition3D = new Vector3(this.ConvertPosition(nowUvPos, parentSize).x, ConvertPosition(nowUvPos, parentSize).y, 0f);
    }
    
    private Vector2 calcUVPos(int uv)
    {
        Vector2 UV = new Vector2();
        // The codes form four groups of three. Within each group, both coordinates step by one per
        // code, for example 201→(4,3), 202→(5,2), 203→(6,1).
        switch (uv)
        {
            case 101:
                UV = new Vector2(3f, 3f);
                break;
            case 102:
                UV = new Vector2(2f, 2f);
                break;
            case 103:
                UV = new Vector2(1f, 1f);
                break;
            case 201:
                UV = new Vector2(4f, 3f);
                break;
            case 202:
                UV = new Vector2(5f, 2f);
                break;
            case 203:
                UV = new Vector2(6f, 1f);
                break;
            case 301:
                UV = new Vector2(3f, 4f);
                break;
            case 302:
                UV = new Vector2(2f, 5f);
                break;
            case 303:
                UV = new Vector2(1f, 6f);
                break;
            case 401:
                UV = new Vector2(4f, 4f);
                break;
            case 402:
                UV = new Vector2(5f, 5f);
                break;
            case 403:
                UV = new Vector2(6f, 6f);
                break;
        }
        // Any code not listed returns (0,0), the value of the new Vector2.
        return UV;
    }
}
