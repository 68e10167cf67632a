/*
 * Moves a tutorial bomb one grid cell at a time in dir until something stops it, then counts down
 * and explodes in four directions. BombMove picks the next destination once the previous one is
 * reached. BombMoveSmooth slides nowUvPos toward it and snaps back to pastUvPos if a collision
 * appears. CountDownBomb runs the fuse only while the bomb is not moving. UpdateNormal calls them
 * in that order each frame, marks the bomb DEAD on lava and rewrites the anchored position from
 * nowUvPos.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Only stopPos.x is read: a bomb moving LEFT stops and clears dir once its destination column is
/// at or left of stopPos.x.
/// </summary>
public class A_Bomb_Tutorial : A_Bomb
{
    //止まるUV
    public Vector2 stopPos;

    void Start()
    {
        //通常中
        normalStatus = NORMALSTATUS.NONE;
        //移動中に
        moveStatus = MOVESTATUS.MOVE;
        //攻撃してない
        attackStatus = ATTACKSTATUS.NONE;
        //左右反転してたらこっちも反転
        actorRectTraComponent.localScale = _parent.localScale;

        // accel is the UV distance covered per 30 fps frame. With parentSize.x 600 and moveSpeed
        // 1, 600 / 6 / 1000 = 0.1, so one cell takes about 10 frames at 30 fps.
        accel = new Vector2(parentSize.x / 6.0f / (1000.0f * moveSpeed), parentSize.y / 6.0f / (1000.0f * moveSpeed));

        // 向き
        destUvPos = nowUvPos;
        pastUvPos = nowUvPos;

        // 初期化
        Cordinate = ConvertPosition(nowUvPos, parentSize);

        // 位置調整
        Cordinate.y += yPositionCoordinate;
        // The 7-unit leftward shift is added on top of the grid conversion, and UpdateNormal
        // repeats the same offsets every frame.
        Cordinate.x -= 7.0f;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }

    /// <summary>
    /// UpdateNormal runs only while SystemManagerSingleton.pauseFlg is true; otherwise the empty
    /// UpdatePause runs.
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

    protected override void UpdateNormal()
    {
        // BombMove sets a new destination before BombMoveSmooth moves toward it or reverts it. The
        // fuse ticks only in frames where moveStatus is no longer MOVE.
        BombMove();
        BombMoveSmooth();
        CountDownBomb();
        AnExplosion();

        // Lava sets DEAD directly, without waiting for the count to run out.
        if (LavaToCollision())
        {
            normalStatus = NORMALSTATUS.DEAD;
        }

        // 初期化

        Cordinate = ConvertPosition(nowUvPos, parentSize);

        // 位置調整
        Cordinate.y += yPositionCoordinate;
        Cordinate.x -= 7.0f;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        actorRectTraComponent.anchoredPosition3D = Cordinate;

        actorRectTraComponent.SetSiblingIndex(_parent.GetSiblingIndex() - 2);
    }

    protected override void UpdatePause()
    {

    }

    private void BombMove()
    {
        // A new step is chosen only when the bomb stands exactly on its destination.
        // BombMoveSmooth clamps to the destination, so this float equality holds after each slide.
        if (moveStatus == MOVESTATUS.MOVE && nowUvPos == destUvPos)
        {
            pastUvPos = nowUvPos;
            switch (dir)
            {
                case DIR.UP:

                    // Cells run 1 to 6 on each axis. At the edge the bomb switches to WAIT but
                    // keeps its dir.
                    if (destUvPos.y < 6)
                    {
                        destUvPos.y += 1;

                        if (BombToCollision() ||
                            MoveNowToCollision())
                        {
                            // A blocked step is undone so the bomb stays on its current cell, and
                            // dir NONE sends any later pass into the NONE case.
                            destUvPos.y -= 1;
                            moveStatus = MOVESTATUS.WAIT;
                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    // This runs after the step, so the bomb stops on the first row that reaches or
                    // passes the player's destination row. With the player heading to row 4 and
                    // the bomb at row 2, it steps to 3, then to 4, and stops.
                    if (playerComponent.GetDestUvPos().y <= destUvPos.y)
                    {
                        moveStatus = MOVESTATUS.WAIT;
                        dir = DIR.NONE;
                    }
                    break;
                case DIR.DOWN:

                    if (destUvPos.y > 1)
                    {
                        destUvPos.y -= 1;

                        if (BombToCollision()
                              || MoveNowToCollision()
                            )
                        {
                            destUvPos.y += 1;
                            moveStatus = MOVESTATUS.WAIT;
                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    if (playerComponent.GetDestUvPos().y >= destUvPos.y)
                    {
                        moveStatus = MOVESTATUS.WAIT;
                        dir = DIR.NONE;
                    }
                    break;
                case DIR.LEFT:

                    if (destUvPos.x > 1)
                    {
                        destUvPos.x -= 1;

                        if (BombToCollision() ||
                            MoveNowToCollision())
                        {
                            destUvPos.x += 1;
                            moveStatus = MOVESTATUS.WAIT;
                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    // LEFT uses stopPos.x instead of the player: from column 5 with stopPos.x 3,
                    // the bomb steps to 4, then to 3, and stops there.
                    if (stopPos.x >= destUvPos.x)
                    {
                        moveStatus = MOVESTATUS.WAIT;
                        dir = DIR.NONE;
                    }

                    break;
                case DIR.RIGHT:

                    if (destUvPos.x < 6)
                    {
                        destUvPos.x += 1;

                        if (BombToCollision()
                          || MoveNowToCollision()
                            )
                        {

                            destUvPos.x -= 1;
                            moveStatus = MOVESTATUS.WAIT;
                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    if (playerComponent.GetDestUvPos().x <= destUvPos.x)
                    {
                        moveStatus = MOVESTATUS.WAIT;
                        dir = DIR.NONE;
                    }
                    break;
                case DIR.NONE:
                    //ここに来ることはあり得ない
                    moveStatus = MOVESTATUS.WAIT;
                    break;

                default:
                    moveStatus = MOVESTATUS.WAIT;
                    break;
            }
        }
    }

    private void BombMoveSmooth()
    {
        // Collisions are rechecked every frame of the slide. Another bomb taking the destination
        // cell snaps this bomb back at any time; a pole or the player does so only while the bomb
        // is between cells.
        if (BombToCollision())
        {
            // The revert leaves moveStatus unchanged. If it is still MOVE, now equals dest
            // afterwards, so the next BombMove hits the NONE case, sets WAIT and starts the fuse.
            destUvPos = pastUvPos;
            nowUvPos = pastUvPos;
            dir = DIR.NONE;
            motionAnimator.Play(Animator.StringToHash("Stay"));
        }
        else if (MoveNowToCollision() &&
                 nowUvPos != destUvPos)
        {
            destUvPos = pastUvPos;
            nowUvPos = pastUvPos;
            dir = DIR.NONE;
            motionAnimator.Play(Animator.StringToHash("Stay"));
        }

        // Only one axis moves per frame, x before y. Each step is clamped to the destination so
        // BombMove's equality check can succeed.
        if (nowUvPos.x < destUvPos.x)
        {
            // Multiplying by Time.deltaTime * 30 keeps the speed the same as at 30 fps on any
            // frame rate.
            nowUvPos.x += accel.x * (Time.deltaTime * 30.0f);
            if (nowUvPos.x >= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
            motionAnimator.Play(Animator.StringToHash("Side"));
        }
        else if (nowUvPos.x > destUvPos.x)
        {
            nowUvPos.x -= accel.x * (Time.deltaTime * 30.0f);
            if (nowUvPos.x <= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
            //アニメーション再生
            motionAnimator.Play(Animator.StringToHash("Side"));
        }
        else if (nowUvPos.y < destUvPos.y)
        {
            nowUvPos.y += accel.y * (Time.deltaTime * 30.0f);
            if (nowUvPos.y >= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
            //アニメーション再生
            motionAnimator.Play(Animator.StringToHash("Up"));
        }
        else if (nowUvPos.y > destUvPos.y)
        {
            nowUvPos.y -= accel.y * (Time.deltaTime * 30.0f);
            if (nowUvPos.y <= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
            //アニメーション再生
            motionAnimator.Play(Animator.StringToHash("Down"));
        }
        //速度変化状態でなければ STAY アニメーションを再生
        else
        {
            // Stay is not forced while RedSlow or RedFast plays, so the idle clip does not cut off
            // the fuse flashing.
            if (!motionAnimator.
                  GetCurrentAnimatorStateInfo(0).IsName("Base.RedSlow"))
            {
                if (!motionAnimator.
                    GetCurrentAnimatorStateInfo(0).IsName("Base.RedFast"))
                {
                    motionAnimator.Play(Animator.StringToHash("Stay"));
                }
            }
        }
    }

    private void CountDownBomb()
    {
        if (moveStatus != MOVESTATUS.MOVE)
        {
            // count falls by 30 per second. The shown digit is count / 30 truncated, so count 95
            // shows 3 and the final second shows 0.
            count -= Time.deltaTime * 30.0f;
            countText.gameObject.SetActive(true);

            // 赤く光るアニメーション
            if (countText.text != ((int)(count / 30.0f)).ToString()
              && countText.text != "5")
            {
                // RedSlow plays on the frame the shown digit is about to change, except when it
                // changes from 5. Otherwise RedFast plays every frame once count is below 30.
                motionAnimator.Play(Animator.StringToHash("RedSlow"));
            }
            else if (count < 30)
            {
                motionAnimator.Play(Animator.StringToHash("RedFast"));
            }

            countText.text = ((int)(count / 30.0f)).ToString();
        }
        else
        {
            countText.gameObject.SetActive(false);
        }
        // This check runs even while moving, but count only decreases outside MOVE.
        if (count <= 0)
        {
            AttackEffectInstantiate();
            normalStatus = NORMALSTATUS.DEAD;
            countText.gameObject.SetActive(false);
        }
    }

    private bool BombToCollision()
    {
        bool checkFlg = false;
        // The search ends with true at the first other bomb that ActorToActorDestCollision
        // reports. The bomb skips itself so it never collides with its own destination.
        foreach (A_Bomb actor in bombList)
        {
            if (this != actor)
            {
                if (ActorToActorDestCollision(actor))
                {
                    return checkFlg = true;
                }
            }
        }
        return checkFlg;
    }

    private bool MoveNowToCollision()
    {
        bool checkFlg = false;
        if (ActorDestToGimickCollision(GIMICKTYPE.POLE))
        {
            return checkFlg = true;
        }
        if (ActorToActorDestCollision(playerComponent))
        {
            return checkFlg = true;
        }
        return checkFlg;
    }

    private bool LavaToCollision()
    {
        bool checkFlg = false;
        checkFlg = ActorNowToGimickCollision(GIMICKTYPE.LAVA);
        if (checkFlg)
        {
            SoundPlayer.Instance.PlaySE(30);
        }
        return checkFlg;
    }

    private void AttackEffectInstantiate()
    {
        // The blast is four separate attacks, one per direction, all starting from nowUvPos.
        attackMgr.InstantiateAP(actorType, DIR.UP, nowUvPos, 0, 0, gimickList);
        attackMgr.InstantiateAP(actorType, DIR.DOWN, nowUvPos, 0, 0, gimickList);
        attackMgr.InstantiateAP(actorType, DIR.LEFT, nowUvPos, 0, 0, gimickList);
        attackMgr.InstantiateAP(actorType, DIR.RIGHT, nowUvPos, 0, 0, gimickList);
    }
}
