/*
 * Drives a bomb on a 6-by-6 grid whose cells run from 1 to 6 on each axis: each unpaused frame it
 * picks the next cell in its direction, slides toward it, counts down once it is at rest, and
 * explodes when the count runs out or an attack reaches its cell. BombMove sets destUvPos one cell
 * ahead, and BombMoveSmooth walks nowUvPos toward it, undoing the step on a collision. pastUvPos
 * keeps the cell it left, so both that rollback and the attack check can use it. An explosion
 * spawns attacks in four directions through attackMgr and marks the bomb DEAD; touching lava also
 * marks it DEAD, with no explosion.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Bomb : Actor 
{
    //爆弾加速度
    protected Vector2 accel;

    //カウンタ
    public float count = 0;

    //カウンタテキスト
    public Text countText;

    void Start ()
    {
        normalStatus = NORMALSTATUS.NONE;

        moveStatus = MOVESTATUS.MOVE;

        attackStatus = ATTACKSTATUS.NONE;

        actorRectTraComponent.localScale = _parent.localScale;

        // One sixth of the board size per axis, divided by 1000*moveSpeed. For example,
        // parentSize.x 600 and moveSpeed 1 give 0.1; at 60 fps (deltaTime*30 = 0.5) the bomb
        // covers 0.05 cell per frame and crosses one cell in 20 frames.
        accel = new Vector2(parentSize.x / 6 / (1000 * moveSpeed), parentSize.y / 6 / (1000 * moveSpeed));
        
        // Starting with dest and past equal to the current cell counts as arrived, so the first
        // BombMove call can pick a step right away.
        destUvPos = nowUvPos;

        pastUvPos = nowUvPos;

        Cordinate = ConvertPosition(nowUvPos, parentSize);

        // Draw offset: lifts the sprite by yPositionCoordinate and shifts it 7 units left of the
        // converted cell position; UpdateNormal applies the same offsets every frame.
        Cordinate.y += yPositionCoordinate;

        Cordinate.x -= 7.0f;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }
	
	void Update ()
    {
        // While paused, only UpdatePause runs, and it is empty, so movement, the fuse and
        // collision checks all freeze.
        if(!SystemManagerSingleton.pauseFlg)
        {
            UpdateNormal();
        }
        else
        {
            UpdatePause();
        }
	}

    /// <summary>
    /// The step chosen by BombMove is checked and advanced by BombMoveSmooth in the same frame. The
    /// fuse only ticks once the bomb is at rest, and both explosion paths run before the sprite is
    /// moved to the new nowUvPos.
    /// </summary>
    protected override void UpdateNormal() 
    {
        //爆弾の移動処理
        BombMove();

        //爆弾のスムーズ移動処理
        BombMoveSmooth();

        // 爆弾のカウントダウン処理
        CountDownBomb();

        //爆弾のアタック処理
        AnExplosion();

        //溶岩との当たり判定
        if(LavaToCollision())
        {
            // Lava removes the bomb without spawning any attack.
            normalStatus = NORMALSTATUS.DEAD;
        }

        Cordinate = ConvertPosition(nowUvPos, parentSize);

        Cordinate.y += yPositionCoordinate;

        Cordinate.x -= 7.0f;

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        actorRectTraComponent.anchoredPosition3D = Cordinate;
    }

    protected override void UpdatePause()
    {

    }

    /// <summary>
    /// Picks a new cell only when moveStatus is MOVE and the bomb has reached its destination. It
    /// moves destUvPos one cell ahead and tests it with BombToCollision and MoveNowToCollision; on
    /// a hit it rolls the cell back, snaps nowUvPos there and ends the move with WAIT and no
    /// direction.
    /// </summary>
    private void BombMove()
    {
        if(moveStatus == MOVESTATUS.MOVE && nowUvPos == destUvPos)
        {
            //先に過去のUV座標に値を代入する。
            pastUvPos = nowUvPos;

            //現在のDirによる移動先の更新。
            switch (dir)
            {
                case DIR.UP:

                    // Cells run from 1 to 6, so a step up is only tried below row 6; at the edge
                    // the bomb waits but keeps its direction.
                    if(destUvPos.y < 6)
                    {
                        //移動先を更新する。
                        destUvPos.y += 1;

                        if (BombToCollision() || MoveNowToCollision())
                        {
                            //移動先を更新する。
                            destUvPos.y -= 1;

                            //移動できない場合はdest座標を基に座標の再計算を行い、移動終了動作を行う。
                            nowUvPos = destUvPos;

                            moveStatus = MOVESTATUS.WAIT;

                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }


                    //プレイヤーの座標が自分のいる座標の同じであれば移動を終了する
                    if(playerComponent.GetDestUvPos().y <= destUvPos.y)
                    {
                        // Upward travel ends once this destination is at or above the player's
                        // destination row, and the bomb still finishes sliding into destUvPos. The
                        // check also runs after a blocked step.
                        moveStatus = MOVESTATUS.WAIT;

                        dir = DIR.NONE;
                    }

                    break;

                case DIR.DOWN:

                    if (destUvPos.y > 1)
                    {
                        //移動先を更新する。
                        destUvPos.y -= 1;

                        if (BombToCollision() || MoveNowToCollision())
                        {
                            //移動先を更新する。
                            destUvPos.y += 1;

                            //移動できない場合はdest座標を基に座標の再計算を行い、移動終了動作を行う。
                            nowUvPos = destUvPos;

                            moveStatus = MOVESTATUS.WAIT;

                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }
                    

                    //プレイヤーの座標が自分のいる座標の同じであれば移動を終了する
                    if (playerComponent.GetDestUvPos().y >= destUvPos.y)
                    {
                        // Mirror of the upward check: downward travel stops once the destination
                        // is at or below the player's row; the LEFT and RIGHT cases below compare
                        // the columns the same way.
                        moveStatus = MOVESTATUS.WAIT;

                        dir = DIR.NONE;
                    }
                   

                    break;

                case DIR.LEFT:

                    if (destUvPos.x > 1)
                    {
                        //移動先を更新する。
                        destUvPos.x -= 1;

                        if (BombToCollision() || MoveNowToCollision())
                        {
                            //移動先を更新する。
                            destUvPos.x += 1;

                            //移動できない場合はdest座標を基に座標の再計算を行い、移動終了動作を行う。
                            nowUvPos = destUvPos;

                            moveStatus = MOVESTATUS.WAIT;

                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    //プレイヤーの座標が自分のいる座標の同じであれば移動を終了する
                    if (playerComponent.GetDestUvPos().x >= destUvPos.x)
                    {
                        moveStatus = MOVESTATUS.WAIT;

                        dir = DIR.NONE;
                    }

                    break;

                case DIR.RIGHT:

                    if (destUvPos.x < 6)
                    {
                        //移動先を更新する。
                        destUvPos.x += 1;

                        if (BombToCollision() || MoveNowToCollision())
                        {
                            //移動先を更新する。
                            destUvPos.x -= 1;

                            //移動できない場合はdest座標を基に座標の再計算を行い、移動終了動作を行う。
                            nowUvPos = destUvPos;

                            moveStatus = MOVESTATUS.WAIT;

                            dir = DIR.NONE;
                        }
                    }
                    else
                    {
                        moveStatus = MOVESTATUS.WAIT;
                    }

                    //プレイヤーの座標が自分のいる座標の同じであれば移動を終了する
                    if (playerComponent.GetDestUvPos().x <= destUvPos.x)
                    {
                        moveStatus = MOVESTATUS.WAIT;

                        dir = DIR.NONE;
                    }

                    break;

                case DIR.NONE:

                    // With no direction, the bomb only switches to WAIT, which lets CountDownBomb
                    // start burning the fuse.
                    moveStatus = MOVESTATUS.WAIT;

                    break;

                default:

                    moveStatus = MOVESTATUS.WAIT;

                    break;
            }
        }
    }

    /// <summary>
    /// First corrects a move in progress if it collides, then advances nowUvPos toward destUvPos on
    /// one axis per frame, X before Y, and plays the clip that matches the axis and sign.
    /// </summary>
    private void BombMoveSmooth()
    {
        //爆弾との衝突確認
        if (BombToCollision())
        {
            // Touching another bomb sends this bomb back to pastUvPos and clears its direction;
            // destUvPos is not changed here.
            nowUvPos = pastUvPos;

            dir = DIR.NONE;

            motionAnimator.Play(Animator.StringToHash("Stay"));
        }
        else if(MoveNowToCollision() && nowUvPos != destUvPos)
        {
            //元いた座標からの確認
            if (Mathf.Abs(nowUvPos.x - destUvPos.x) + Mathf.Abs(nowUvPos.y - destUvPos.y) > 0.5)
            {
                // More than half a cell (Manhattan distance) is still to go. If past and dest
                // share a row or column, the bomb returns to past; otherwise it stays where it is.
                // For example, with past (2,3), now (2.3,3) and dest (3,3), the distance is 0.7 >
                // 0.5, so it goes back to (2,3).
                if (pastUvPos.x == destUvPos.x || pastUvPos.y == destUvPos.y)
                {
                    nowUvPos = pastUvPos;

                    destUvPos = nowUvPos;
                }
                else
                {
                    // Past and dest differ on both axes: the bomb freezes at its current position
                    // by setting dest and past to it.
                    destUvPos = nowUvPos; 
                    pastUvPos = nowUvPos;
                }
            }
            else
            {
                // Within half a cell of the destination, the step is completed instead of undone.
                nowUvPos = destUvPos;

                pastUvPos = nowUvPos;
            }

            dir = DIR.NONE;

            motionAnimator.Play(Animator.StringToHash("Stay"));
        }

        //X->Yの順でずらす

        //X方向にずらす
        if (nowUvPos.x < destUvPos.x)
        {
            // Steps are scaled by deltaTime*30, so speed does not depend on frame rate, and each
            // axis is clamped at destUvPos so it never overshoots; Y only moves once X matches.
            nowUvPos.x += accel.x * (Time.deltaTime * 30);

            if (nowUvPos.x >= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }

            motionAnimator.Play(Animator.StringToHash("Side"));
        }
        else if (nowUvPos.x > destUvPos.x)
        {
            nowUvPos.x -= accel.x * (Time.deltaTime * 30);

            if (nowUvPos.x <= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
            motionAnimator.Play(Animator.StringToHash("Side"));
        }
       //Y方向にずらす
        else if (nowUvPos.y < destUvPos.y)
        {
            nowUvPos.y += accel.y * (Time.deltaTime * 30);

            if (nowUvPos.y >= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
            motionAnimator.Play(Animator.StringToHash("Up"));
        }
        else if (nowUvPos.y > destUvPos.y)
        {
            nowUvPos.y -= accel.y * (Time.deltaTime * 30);

            if (nowUvPos.y <= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }

            motionAnimator.Play(Animator.StringToHash("Down"));
        }
        else
        {
            //ゆっくり再生中は色変更を行わない
            if (motionAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base.RedSlow"))
            {
                // At rest, the Stay clip would replace the red flashing started by CountDownBomb,
                // so it is skipped while RedSlow or RedFast is playing.
                return;
            }

            //早く再生中は色変更を行わない
            if(motionAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base.RedFast"))
            {
                return;
            }

            motionAnimator.Play(Animator.StringToHash("Stay"));
        }
    }

    /// <summary>
    /// The fuse burns only while moveStatus is not MOVE and the bomb sits on its destination;
    /// otherwise the number is hidden. The count &lt;= 0 test below lies outside that block, so it
    /// fires whatever the movement state.
    /// </summary>
    private void CountDownBomb()
    {

        //カウントダウンするとき以外はカウンタ更新しない
        if (moveStatus != MOVESTATUS.MOVE && nowUvPos == destUvPos)
        {
            //カウンタ更新と表示
            count -= Time.deltaTime * 30;

            countText.gameObject.SetActive(true);

            // RedSlow starts on each frame where the shown second is about to change, unless the
            // old text is "5". For example, when count drops from 120.2 to 119.7, (int)(119.7/30)
            // = 3 differs from "4", so RedSlow plays. On other frames in the last second (count
            // below 30), RedFast plays.
            if (countText.text != ((int)(count / 30)).ToString() && countText.text != "5")
            {
                motionAnimator.Play(Animator.StringToHash("RedSlow"));
            }
            //点滅カウンタ
            else if (count < 30)
            {
                motionAnimator.Play(Animator.StringToHash("RedFast"));
            }

            //数字更新
            countText.text = ((int)(count / 30)).ToString();
        }
        else
        {
            countText.gameObject.SetActive(false);
        }


        //もしもカウントが0になったら弾ける
        if (count <= 0)
        {
            //攻撃の生成
            AttackEffectInstantiate(nowUvPos);

            //爆弾を削除する。
            normalStatus = NORMALSTATUS.DEAD;

            // The explosion is centred on the bomb's current position, the same four-way attack
            // used when an attack hits the bomb.
            countText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true at the first other bomb in bombList that ActorToActorDestCollision reports as
    /// touching. The bomb skips itself, and a list with no other bombs gives false.
    /// </summary>
    private bool BombToCollision()
    {
        bool ans = false;

        foreach (A_Bomb component in bombList)
        {
            //自分と他方向の爆弾とのあたり判定
            if (this != component)
            {
                //現在地と次の移動先地点を合成した当たり判定
                if (ActorToActorDestCollision(component))
                {
                    //接触したら元の座標へ戻す。
                    return ans = true;
                }
            }           
        }

        return ans;
    }

    /// <summary>
    /// Blocks a step when the destination holds a POLE gimmick or when ActorToActorDestCollision
    /// reports the player; both BombMove and BombMoveSmooth rely on it.
    /// </summary>
    public bool MoveNowToCollision()
    {
        bool ans = false;

        //移動先がポールの時に当たり判定を行う(アタックに特定のポールは侵入させない)
        if(ActorDestToGimickCollision(GIMICKTYPE.POLE))
        {
            return ans = true;
        }
        if(ActorToActorDestCollision(playerComponent))
        {
            return ans = true;
        }

        return ans;
    }

    /// <summary>
    /// Tests the cell under the current position for LAVA and plays a sound effect on every call
    /// that finds it.
    /// </summary>
    private bool LavaToCollision()
    {
        bool ans = false;

        ans =  ActorNowToGimickCollision(GIMICKTYPE.LAVA);

        if(ans)
        {
            //音を鳴らす
            SoundPlayer.Instance.PlaySE(30);
        }
        
        return ans;
    }


    /// <summary>
    /// ActorToAttackCollision returns Vector2.zero for no hit; zero can serve as that marker
    /// because real cells start at 1.
    /// </summary>
    protected void AnExplosion()
    {
        Vector2 hitTarget = ActorToAttackCollision();

        //攻撃と爆弾が接触したとき、爆弾を削除するとともに攻撃を展開する
        if (hitTarget != Vector2.zero)
        {
            //攻撃の生成
            AttackEffectInstantiate(hitTarget);

            //爆弾を削除する。
            normalStatus = NORMALSTATUS.DEAD;
        }  
    }

    private void AttackEffectInstantiate(Vector2 uv)
    {
        // Four attacks, one per direction, all start from the same cell.
        attackMgr.InstantiateAP(actorType, DIR.UP, uv, 0, 0, gimickList);

        attackMgr.InstantiateAP(actorType, DIR.DOWN, uv, 0, 0, gimickList);

        attackMgr.InstantiateAP(actorType, DIR.LEFT, uv, 0, 0, gimickList);

        attackMgr.InstantiateAP(actorType, DIR.RIGHT, uv, 0, 0, gimickList);
    }

    /// <summary>
    /// Picks the one cell an attack must occupy to set off the bomb: past if the bomb has moved
    /// less than halfway, otherwise dest. It then reads that cell in attackMgr's 36-entry row-major
    /// flag array.
    /// </summary>
    protected Vector2 ActorToAttackCollision()
    {
        Vector2 uv = Vector2.zero;

        //爆発の挙動中にわずかに盤面外にはみ出るが、そこでの判定はありうるが盤面外として切り捨てる
        if (destUvPos.x < 1 || destUvPos.x > 6 || destUvPos.y < 1 || destUvPos.y > 6)
        {
            return uv;
        }


        //現在地と過去地点の距離
        Vector2 pastDistance = new Vector2(Mathf.Abs(nowUvPos.x - pastUvPos.x), Mathf.Abs(nowUvPos.y - pastUvPos.y));

        //現在地と移動先の距離
        Vector2 destDistance = new Vector2(Mathf.Abs(nowUvPos.x - destUvPos.x), Mathf.Abs(nowUvPos.y - destUvPos.y));

        //判定対象地点
        Vector2 past = new Vector2();
        Vector2 dest = new Vector2();


        past = pastUvPos;
        dest = destUvPos;

        // past and dest are clamped into 1..6 so that the flag index stays between 0 and 35.
        if(pastUvPos.x < 1)
        {
            past.x = 1;
        }
        if(pastUvPos.x > 6)
        {
            past.x = 6;
        }
        if(pastUvPos.y < 1)
        {
            past.y = 1;
        }
        if(pastUvPos.y > 6)
        {
            past.y = 6;
        }
        if (destUvPos.x < 1)
        {
            dest.x = 1;
        }
        if (destUvPos.x > 6)
        {
            dest.x = 6;
        }
        if (destUvPos.y < 1)
        {
            dest.y = 1;
        }
        if (destUvPos.y > 6)
        {
            dest.y = 6;
        }

        // Being closer to past on either axis means the bomb has not yet crossed halfway. For
        // example, with past (2,3), now (2.3,3) and dest (3,3), 0.3 < 0.7, so cell (2,3) is
        // checked at index (3-1)*6+(2-1) = 13.
        if (pastDistance.x < destDistance.x || pastDistance.y < destDistance.y)
        {
            //現在地から過去地点の範囲内に攻撃があったら判定をとる
            if (attackMgr.GetAttackingFlag()[((int)past.y - 1) * 6 + ((int)past.x - 1)] == true)
            {
                uv = new Vector2(past.x, past.y);
            }
        }
        else if (pastDistance.x > destDistance.x || pastDistance.y > destDistance.y)
        {
            //現在地から目的地に攻撃があったら判定をとる
            if (attackMgr.GetAttackingFlag()[((int)dest.y - 1) * 6 + ((int)dest.x - 1)] == true)
            {
                uv = new Vector2(dest.x, dest.y);
            }
        }
        else
        {   
             // Equal distances, including a bomb at rest where all of them are 0, fall back to
             // checking dest.
             if (attackMgr.GetAttackingFlag()[((int)dest.y - 1) * 6 + ((int)dest.x - 1)] == true)
            {
                uv = new Vector2(dest.x, dest.y);
            }
        }

        return uv;
    }
}
