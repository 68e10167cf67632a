/*
 * Runs a boss enemy that walks one grid cell at a time toward the cell the player is heading to,
 * then charges and fires an attack and starts over. Update moves one state machine forward each
 * frame that the game is not paused, using moveStatus and attackStatus together with startTime.
 * After each step it updates the animation, applies damage from attack cells that overlap the
 * boss, kills the player on contact, and writes the grid position back to the screen transform. HP
 * is published through SystemManagerSingleton.satanHp, which SatanInitialize must set before any
 * damage is applied.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class A_Satan : Actor
{
    /// <summary>
    /// Target cell for the current walk, copied from the player's destination once per move cycle
    /// and compared with nowUvPos to detect arrival.
    /// </summary>
    Vector2 MovePoint;
    /// <summary>
    /// Distance in grid units added to nowUvPos per 1/30 s of frame time on each axis, set once in
    /// SatanInitialize.
    /// </summary>
    Vector2 accel;
    /// <summary>
    /// The field initializer reads hardFlg when the component is created, so a later change to the
    /// flag does not change this value.
    /// </summary>
    int defaultHP = SystemManagerSingleton.hardFlg ? 150 : 100;
    /// <summary>
    /// Timer value when the current phase began; each phase transition resets it.
    /// </summary>
    float startTime;
    /// <summary>
    /// Fractional damage kept as a float so that small per-frame amounts add up, and only the
    /// truncated total is subtracted from HP.
    /// </summary>
    float damage = 0f;

    /// <summary>
    /// Phase lengths in the same units as timer: the wait before moving, the charge, the flash and
    /// the attack.
    /// </summary>
    public float stayTime;
    public float moveWaitTime;
    public float chargeNowTime;
    public float flushTime;
    public float attackTime;

    /// <summary>
    /// Separate animator for the hit flash, played independently of motionAnimator.
    /// </summary>
    public Animator damageEffect;

    /// <summary>
    /// Wall-clock time in milliseconds when the damage sound last played, used to limit how often
    /// it repeats.
    /// </summary>
    long lastSEPlayed = 0;

    //起動直後に実行される
    void Start()
    {

        SatanInitialize();
    }

    //毎フレーム実行される
    void Update()
    {

        if (SystemManagerSingleton.pauseFlg == false)
        {
            UpdateNormal();
        }
        else
        {
            UpdatePause();
        }
    }

    //初期処理
    private void SatanInitialize()
    {

        // Starts on cell (6,2) with destUvPos and pastUvPos equal to it, so the first SatanMove
        // call treats the boss as already arrived and can take its first step.
        nowUvPos = new Vector2(6, 2);
        destUvPos = nowUvPos;
        pastUvPos = nowUvPos;
        dir = DIR.NONE;
        normalStatus = NORMALSTATUS.NONE;
        moveStatus = MOVESTATUS.STAY;
        attackStatus = ATTACKSTATUS.NONE;

        // Example: with parentSize.x of 600 and a moveSpeed of 1, this gives 600/6/500 = 0.2, so a
        // one-cell step takes five 1/30 s ticks.
        accel = new Vector2((parentSize.x / 6 / (500 * moveSpeed)), (parentSize.y / 6 / (500 * moveSpeed)));

        // キャラクターのスケール
        actorRectTraComponent.localScale = _parent.localScale;

        // 実際の座標
        this.Cordinate = ConvertPosition(nowUvPos, parentSize);
        // yPositionCoordinate is added after conversion, so it shifts only the drawn position and
        // not the grid cell.
        this.Cordinate.y = this.Cordinate.y + yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        actorRectTraComponent.anchoredPosition3D = Cordinate;

        // Resets the shared HP that the damage code subtracts from.
        SystemManagerSingleton.satanHp = defaultHP;


    }

    //サタンAI
    protected override void UpdateNormal()
    {
        // STAY is set only by SatanInitialize, so this branch runs once and hands over to the
        // timed wait.
        if (moveStatus == MOVESTATUS.STAY)
        {

            moveStatus = MOVESTATUS.WAIT;
            attackStatus = ATTACKSTATUS.NONE;
            startTime = timer;
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE && Mathf.Abs(startTime - timer) >= moveWaitTime)
        {

            // The target is read once here, so the boss walks to where the player was heading at
            // this moment and ignores the player's later moves until the next cycle.
            SatanMovePointCheck();
            startTime = timer;
            moveStatus = MOVESTATUS.MOVE;
        }
        else if (moveStatus == MOVESTATUS.MOVE && attackStatus == ATTACKSTATUS.NONE)
        {

            // Order matters: the direction is chosen first, SatanMove uses it to pick the next
            // cell, and SatanMoveSmooth then slides toward that cell.
            SatanMoveDirCheck();
            SatanMove();
            SatanMoveSmooth();

            // Exact equality works because SatanMoveSmooth snaps to whole destination cells and
            // MovePoint comes from a cell position.
            if (nowUvPos == MovePoint)
            {
                startTime = timer;
                moveStatus = MOVESTATUS.WAIT;
                attackStatus = ATTACKSTATUS.CHARGE;
            }
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.CHARGE)
        {

            // The spawned attack uses the last walking direction; the timings are cast to int, so
            // a chargeNowTime of 1.5 is passed as 1.
            attackMgr.InstantiateAP(actorType, dir, nowUvPos, (int)this.chargeNowTime, (int)this.flushTime, gimickList);
            attackStatus = ATTACKSTATUS.CHARGEWAIT;
            startTime = timer;
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.CHARGEWAIT && Mathf.Abs(timer - startTime) > chargeNowTime)
        {
            // The flash begins once more than chargeNowTime has passed since the attack was
            // spawned.
            attackStatus = ATTACKSTATUS.FLASH;
            startTime = timer;
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.FLASH && Mathf.Abs(timer - startTime) > flushTime)
        {

            // The attack phase begins after flushTime; the spawned attack was already given both
            // timings.
            attackStatus = ATTACKSTATUS.ATTACK;
            startTime = timer;
        }
        else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.ATTACK && Mathf.Abs(timer - startTime) > attackTime)
        {

            // Going back to WAIT with NONE restarts the cycle at the moveWaitTime branch, which
            // picks a new target.
            moveStatus = MOVESTATUS.WAIT;
            attackStatus = ATTACKSTATUS.NONE;
            startTime = timer;
        }

        // These run every frame whatever the phase, so the boss can take damage and kill the
        // player while it walks or attacks.
        SatanAnimation();
        CollisionCheck();

        // Contact with the player sets the player's status to DEAD on every frame the overlap
        // lasts.
        if (SatanToPlayerCollisionCheck())
        {
            playerComponent.SetNormalStatus(NORMALSTATUS.DEAD);
        }


        // Converts the fractional grid position to screen coordinates each frame; the second
        // assignment below is the one that stays, with the y offset applied.
        this.Cordinate = ConvertPosition(nowUvPos, parentSize);
        this.Cordinate.y = this.Cordinate.y + yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }
    /// <summary>
    /// Nothing is advanced or redrawn while paused, so position, animation and damage stay as they
    /// were.
    /// </summary>
    protected override void UpdatePause()
    {
    }

    //サタンの移動
    private void SatanMove()
    {

        // A new cell is chosen only after the previous one is fully reached, so the boss moves one
        // orthogonal cell at a time and never diagonally.
        if (nowUvPos == destUvPos)
        {

            pastUvPos = nowUvPos;

            switch (dir)
            {
                case DIR.UP:
                    destUvPos.y += 1;
                    moveStatus = MOVESTATUS.MOVE;
                    break;
                case DIR.DOWN:
                    destUvPos.y -= 1;
                    moveStatus = MOVESTATUS.MOVE;
                    break;
                case DIR.LEFT:
                    destUvPos.x -= 1;
                    moveStatus = MOVESTATUS.MOVE;
                    break;
                case DIR.RIGHT:
                    destUvPos.x += 1;
                    moveStatus = MOVESTATUS.MOVE;
                    break;
                // With no direction destUvPos stays unchanged, so the boss stays where it is.
                case DIR.NONE:
                    break;
            }
        }
    }

    private void SatanMoveSmooth()
    {

        // Moves toward the destination on each axis and clamps on overshoot; from x = 3.9 with a
        // step of 0.2, x would reach 4.1 and is snapped to 4.
        if (nowUvPos.x < destUvPos.x)
        {

            nowUvPos.x += accel.x * (Time.deltaTime * 30f);

            if (nowUvPos.x >= destUvPos.x)
            {

                nowUvPos.x = destUvPos.x;
            }
        }
        else if (nowUvPos.x > destUvPos.x)
        {

            nowUvPos.x -= accel.x * (Time.deltaTime * 30f);

            if (nowUvPos.x <= destUvPos.x)
            {

                nowUvPos.x = destUvPos.x;
            }
        }

        if (nowUvPos.y < destUvPos.y)
        {

            nowUvPos.y += accel.y * (Time.deltaTime * 30f);

            if (nowUvPos.y >= destUvPos.y)
            {

                nowUvPos.y = destUvPos.y;
            }
        }
        else if (nowUvPos.y > destUvPos.y)
        {

            nowUvPos.y -= accel.y * (Time.deltaTime * 30f);

            if (nowUvPos.y <= destUvPos.y)
            {

                nowUvPos.y = destUvPos.y;
            }
        }
    }

    private void SatanMovePointCheck()
    {

        // The player's cell is sampled only at the end of a wait, never during a move.
        if (moveStatus == MOVESTATUS.WAIT)
        {

            MovePoint = this.playerComponent.GetDestUvPos();
        }
    }

    private void SatanMoveDirCheck()
    {

        if (moveStatus == MOVESTATUS.MOVE)
        {

            // X is closed before Y; from (6,2) to (3,5) the boss steps left three cells, then up
            // three.
            if (nowUvPos.x > MovePoint.x)
            {
                dir = DIR.LEFT;
            }
            else if (nowUvPos.x < MovePoint.x)
            {

                dir = DIR.RIGHT;
            }
            else if (nowUvPos.y > MovePoint.y)
            {

                dir = DIR.DOWN;
            }
            else if (nowUvPos.y < MovePoint.y)
            {

                dir = DIR.UP;
            }
            else
            {

                // Already on the target: the direction is cleared and the boss returns to WAIT,
                // which leaves its facing as NONE for the attack.
                dir = DIR.NONE;
                moveStatus = MOVESTATUS.WAIT;
            }
        }
    }

    private void SatanAnimation()
    {

        // Once the Death clip is playing, nothing in this method replaces it, even though the
        // state machine keeps running.
        if (motionAnimator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
        {
            return;
        }

        switch (dir)
        {
            case DIR.UP:

                if (moveStatus == MOVESTATUS.MOVE)
                {

                    motionAnimator.Play(Animator.StringToHash("Up"));
                }
                else
                {

                    // CHARGE and CHARGEWAIT both show Wait; when attackStatus is NONE in a wait,
                    // nothing is played and the previous clip continues.
                    if (attackStatus == ATTACKSTATUS.CHARGE)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.CHARGEWAIT)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.FLASH)
                    {

                        motionAnimator.Play(Animator.StringToHash("Flush"));
                    }
                    else if (attackStatus == ATTACKSTATUS.ATTACK)
                    {

                        motionAnimator.Play(Animator.StringToHash("Attack"));
                    }
                }
                break;
            case DIR.DOWN:

                if (moveStatus == MOVESTATUS.MOVE)
                {

                    motionAnimator.Play(Animator.StringToHash("Down"));
                }
                else
                {

                    if (attackStatus == ATTACKSTATUS.CHARGE)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.CHARGEWAIT)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.FLASH)
                    {

                        motionAnimator.Play(Animator.StringToHash("Flush"));
                    }
                    else if (attackStatus == ATTACKSTATUS.ATTACK)
                    {

                        motionAnimator.Play(Animator.StringToHash("Attack"));
                    }
                }
                break;
            case DIR.LEFT:

                if (moveStatus == MOVESTATUS.MOVE)
                {

                    motionAnimator.Play(Animator.StringToHash("Left"));

                }
                else
                {

                    if (attackStatus == ATTACKSTATUS.CHARGE)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.CHARGEWAIT)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.FLASH)
                    {

                        motionAnimator.Play(Animator.StringToHash("Flush"));
                    }
                    else if (attackStatus == ATTACKSTATUS.ATTACK)
                    {

                        motionAnimator.Play(Animator.StringToHash("Attack"));
                    }
                }
                break;
            case DIR.RIGHT:

                if (moveStatus == MOVESTATUS.MOVE)
                {

                    motionAnimator.Play(Animator.StringToHash("Right"));

                }
                else
                {

                    if (attackStatus == ATTACKSTATUS.CHARGE)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.CHARGEWAIT)
                    {

                        motionAnimator.Play(Animator.StringToHash("Wait"));
                    }
                    else if (attackStatus == ATTACKSTATUS.FLASH)
                    {

                        motionAnimator.Play(Animator.StringToHash("Flush"));
                    }
                    else if (attackStatus == ATTACKSTATUS.ATTACK)
                    {

                        motionAnimator.Play(Animator.StringToHash("Attack"));
                    }
                }
                break;
            // With no direction no clip is chosen, so the boss keeps its current animation.
            case DIR.NONE:

                break;
        }
    }

    private void CollisionCheck()
    {

        // Each matching attack cell adds one entry, so attacks that overlap on the boss's cell
        // each apply damage in the same frame.
        List<ACTORTYPE> tempList = this.ActorToAttackCollisionWithActorType();
        // The rate is set once before the loop, so a type that is not listed in the switch reuses
        // the rate of the previous entry, or 1 if it comes first.
        float getDamageRate = 1f;

        foreach (ACTORTYPE type in tempList)
        {

            switch (type)
            {

                case ACTORTYPE.KNIGHT:

                    getDamageRate = 2f;
                    break;
                case ACTORTYPE.WITCH:

                    getDamageRate = 1f;
                    break;
                case ACTORTYPE.ARCHER:

                    getDamageRate = 2f;
                    break;
                case ACTORTYPE.PALADIN:

                    getDamageRate = 2f;
                    break;
                case ACTORTYPE.NINJA:

                    getDamageRate = 1f;
                    break;
                case ACTORTYPE.BOMB:

                    getDamageRate = 3f;
                    break;
                case ACTORTYPE.SAGE:

                    getDamageRate = 1f;
                    break;
                case ACTORTYPE.SATAN:

                    getDamageRate = 0f;
                    break;
            }

            // Example: at 60 fps deltaTime is 1/60, so a KNIGHT hit adds (1/60 × 30) × 2 = 1
            // damage per frame, and 100 HP lasts 100 frames.
            damage += (Time.deltaTime * 30) * getDamageRate;
            SystemManagerSingleton.satanHp = defaultHP - (int)damage;
            if (getDamageRate > 0)
            {
                damageEffect.Play(Animator.StringToHash("DamageEffect"));
                // DateTime ticks are converted to milliseconds, so the damage sound plays at most
                // once per 100 ms while the flash plays every frame.
                if (lastSEPlayed+100 < ((Int64)DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)) {
                    SoundPlayer.Instance.PlaySE((int)CommonSingleton.SoundIndex.SE_DAMAGE);
                    lastSEPlayed = ((Int64)DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
                }
            }
            // Damage keeps adding up after death, but the published HP is held at 0 and the Death
            // clip locks SatanAnimation.
            if (SystemManagerSingleton.satanHp <= 0)
            {
                motionAnimator.Play(Animator.StringToHash("Death"));
                SystemManagerSingleton.satanHp = 0;
            }
        }
    }

    private bool SatanToPlayerCollisionCheck()
    {

        bool collisionFlg = false;

        collisionFlg = ActorToActorCollision(this.playerComponent);

        return collisionFlg;
    }

    public void SatanDeathSound1()
    {
        // Each of these two methods only plays one voice sound through the shared SoundPlayer.
        SoundPlayer.Instance.PlaySE((int)CommonSingleton.SoundIndex.SE_VOICE1);
    }
    public void SatanDeathSound2()
    {
        SoundPlayer.Instance.PlaySE((int)CommonSingleton.SoundIndex.SE_VOICE2);
    }

    //攻撃との当たり判定（当たった攻撃の種類を返す）
    protected List<ACTORTYPE> ActorToAttackCollisionWithActorType()
    {

        List<ACTORTYPE> hitTypeList = new List<ACTORTYPE>();

        // Returns no hits while the destination cell is outside the 1..6 board, for example while
        // the boss is stepping off the edge.
        if (destUvPos.x < 1 || destUvPos.x > 6 || destUvPos.y < 1 || destUvPos.y > 6)
        {
            return hitTypeList;
        }

        // How far the drawn position is from the cell it left and from the cell it is moving to.
        Vector2 pastDistance = new Vector2(Mathf.Abs(nowUvPos.x - pastUvPos.x), Mathf.Abs(nowUvPos.y - pastUvPos.y));
        Vector2 destDistance = new Vector2(Mathf.Abs(nowUvPos.x - destUvPos.x), Mathf.Abs(nowUvPos.y - destUvPos.y));

        // 盤面内に収める
        Vector2 clampedPastPos = pastUvPos;
        // Keeps both candidate cells on the 1..6 board before they are compared with attack cells.
        Vector2 clampedDestPos = destUvPos;

        if (pastUvPos.x < 1)
        {
            clampedPastPos.x = 1;
        }
        if (pastUvPos.x > 6)
        {
            clampedPastPos.x = 6;
        }
        if (pastUvPos.y < 1)
        {
            clampedPastPos.y = 1;
        }
        if (pastUvPos.y > 6)
        {
            clampedPastPos.y = 6;
        }
        if (destUvPos.x < 1)
        {
            clampedDestPos.x = 1;
        }
        if (destUvPos.x > 6)
        {
            clampedDestPos.x = 6;
        }
        if (destUvPos.y < 1)
        {
            clampedDestPos.y = 1;
        }
        if (destUvPos.y > 6)
        {
            clampedDestPos.y = 6;
        }

        // 近い方のマスで判定する
        Vector2 checkPos;
        // The hit test uses whichever cell the boss is closer to; with past (3,3), dest (4,3) and
        // now (3.4,3), 0.4 < 0.6 picks the past cell, and at the midpoint 3.5 the destination cell
        // wins.
        if (pastDistance.x < destDistance.x || pastDistance.y < destDistance.y)
        {
            checkPos = clampedPastPos;
        }
        else
        {
            checkPos = clampedDestPos;
        }

        // Scans every cell of every active attack, so the cost grows with the number of attacks
        // times their cells.
        foreach (AttackPos attackPos in attackMgr.GetAttackPosList())
        {
            foreach (Vector2 pos in attackPos.GetAttackPos())
            {
                if (checkPos == pos)
                {
                    hitTypeList.Add(attackPos.GetEnemyType());
                }
            }
        }

        return hitTypeList;
    }
}
