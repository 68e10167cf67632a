/*
 * Moves a clown hazard one board cell at a time from an off-board start. It turns when it lands
 * exactly on a move-panel gimmick and kills the player on contact unless
 * SystemManagerSingleton.InvisibleMode is set. Start places it outside the edge opposite its
 * direction, reparents it for high or low rows and derives its step size. Each unpaused frame,
 * CrownMove picks the next cell, CrownMoveSmooth glides nowUvPos toward destUvPos, and the grid
 * position is converted to anchored UI coordinates. CrownDeleteCheck marks the clown DEAD once it
 * passes the far edge, which stops its movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Clown : Actor 
{
    //加速度
    private Vector2 accel;

	// Use this for initialization
	void Start ()
    {
        // Runs first because it overwrites one axis of nowUvPos with an off-board start before
        // Cordinate is computed from it.
        CrownInitializePosition();

        // destUvPos has not been synced to nowUvPos yet, so this reads the value held before
        // Start. Rows above 6 use _parentSpecial[6], rows at or below 0 use _parentSpecial[7], and
        // the rest keep their current parent.
        if (destUvPos.y > 6)
        {
            actorRectTraComponent.SetParent(_parentSpecial[6]);
            actorRectTraComponent.localScale = _parentSpecial[6].localScale;
        }
        else if (destUvPos.y <= 0)
        {
            actorRectTraComponent.SetParent(_parentSpecial[7]);
            actorRectTraComponent.localScale = _parentSpecial[7].localScale;
        }

        Cordinate = ConvertPosition(nowUvPos, parentSize);

        Cordinate.y += yPositionCoordinate;

        //basePositionを反映させる
        actorRectTraComponent.anchoredPosition3D = Cordinate;

        

        // Example: parentSize 600x600 and moveSpeed 0.1 give 600/6/100 = 1 grid unit per 30 fps
        // frame, so at 60 fps each frame advances 0.5. A moveSpeed of 0 gives infinity, and every
        // step then snaps straight to destUvPos.
        accel = new Vector2(parentSize.x / 6 / (1000 * moveSpeed), parentSize.y / 6 / (1000 * moveSpeed));

        //現在地とdestを同じ値にする
        destUvPos = nowUvPos;

        //移動開始地点を保持しておくのに使う。
        pastUvPos = nowUvPos;

        //キャラクターを退場モードにすることで内部状態を移動モードを起動可能にする
        moveStatus = MOVESTATUS.EXITWORK;

        normalStatus = NORMALSTATUS.NONE;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!SystemManagerSingleton.pauseFlg)
        {
            UpdateNormal();
            // timer advances only on unpaused frames, after UpdateNormal, so paused time is not
            // counted.
            timer++;
        }
        else
        {
            UpdatePause();
        }
	}

    protected override void UpdateNormal()
    {
        UpdateSiblingCheck();

        // The order matters. A panel turn happens before CrownMove picks the next cell, so the new
        // dir applies to that cell. The move also happens before the player test, so contact uses
        // this frame's position.
        if (moveStatus == MOVESTATUS.MOVE && normalStatus != NORMALSTATUS.DEAD)
        {
            PlayInAnimation();

            MovePanelCollisionCheck();

            CrownMove();

            CrownMoveSmooth();

            //プレイヤーとの当たり判定(スペシャルモードがオンにならない時のみ可能)
            if(!SystemManagerSingleton.InvisibleMode && ClownToPlayerCollisionCheck())
            {
                //プレイヤーを削除する
                playerComponent.SetNormalStatus(NORMALSTATUS.DEAD);
            }

            CrownDeleteCheck();


        }

        // Position is still written for a DEAD clown, keeping the sprite where it stopped.
        Cordinate = ConvertPosition(nowUvPos, parentSize);

        Cordinate.y += yPositionCoordinate;

        //basePositionを反映させる
        actorRectTraComponent.anchoredPosition3D = Cordinate;

        //クラウンが移動しきったら等速サークルをオンにする。
        if (moveStatus == MOVESTATUS.EXITWORK && countFlg == false)
        {
            // Movement starts here, but the MOVE block above was already skipped this frame, so
            // the clown first moves on the following frame.
            moveStatus = MOVESTATUS.MOVE;
        }

        actorImageComponent.color = new Color(1, 1, 1, getStageDistanceRate());
    }

    protected override void UpdatePause()
    {

    }

    //クラウンの進路の初期化
    private void CrownInitializePosition()
    {
        // Each start sits three cells outside one edge. UP begins at y -3 and is removed at y 10,
        // and DOWN begins at y 10 and is removed at y -4. The horizontal directions mirror this.
        switch (dir)
        {
            case DIR.UP:

                nowUvPos = new Vector2(nowUvPos.x, -3);

                break;

            case DIR.DOWN:

                nowUvPos = new Vector2(nowUvPos.x, 10);

                break;

            case DIR.LEFT:

                nowUvPos = new Vector2(10, nowUvPos.y);

                break;

            case DIR.RIGHT:

                nowUvPos = new Vector2(-3, nowUvPos.y);

                break;

            default:

                break;
        }

        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
    }

    //移動アニメーション
    private void PlayInAnimation()
    {
        // Every case sets scale explicitly, so turning away from RIGHT clears the -1 mirror.
        switch (dir)
        {
            case DIR.DOWN:

                motionAnimator.Play(Animator.StringToHash("DownMove"));

                actorRectTraComponent.localScale = new Vector3(1, 1, 1);

                break;

            case DIR.UP:

                motionAnimator.Play(Animator.StringToHash("UpMove"));

                actorRectTraComponent.localScale = new Vector3(1, 1, 1);

                break;

            case DIR.RIGHT:

                motionAnimator.Play(Animator.StringToHash("RightMove"));

                actorRectTraComponent.localScale = new Vector3(-1, 1, 1);

                break;

            case DIR.LEFT:

                motionAnimator.Play(Animator.StringToHash("LeftMove"));

                actorRectTraComponent.localScale = new Vector3(1, 1, 1);

                break;

            default:

                break;
        }
    }

    private void CrownMove()
    {
        // A new target is chosen only once the clown has exactly reached the old one, which
        // CrownMoveSmooth ensures by clamping. pastUvPos keeps the cell just left.
        if (nowUvPos == destUvPos)
        {
            pastUvPos = nowUvPos;

            //現在のDirによる移動先の更新。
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

                default:

                    break;
            }
        }
    }

    //クラウンスムーズ移動処理
    private void CrownMoveSmooth()
    {
        //X方向にずらす
        if (nowUvPos.x < destUvPos.x)
        {
            // Each axis steps on its own and clamps to destUvPos so it never overshoots. The
            // factor Time.deltaTime * 30 equals 1 at 30 fps, which keeps speed independent of
            // frame rate.
            nowUvPos.x += accel.x * (Time.deltaTime * 30);

            if (nowUvPos.x >= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }
        else if (nowUvPos.x > destUvPos.x)
        {
            nowUvPos.x -= accel.x * (Time.deltaTime * 30);

            if (nowUvPos.x <= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }
        //Y方向にずらす
        if (nowUvPos.y < destUvPos.y)
        {
            nowUvPos.y += accel.y * (Time.deltaTime * 30);

            if (nowUvPos.y >= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
        else if (nowUvPos.y > destUvPos.y)
        {
            nowUvPos.y -= accel.y * (Time.deltaTime * 30);

            if (nowUvPos.y <= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
    }

    //ムーブパネルギミックとの当たり判定
    private bool MovePanelCollisionCheck()
    {
        bool ans = false;

        // The clown matches a panel's grid position only when it sits on a cell. If several panels
        // match, the last one in gimickList sets dir.
        foreach (GimickBase gimick in gimickList)
        {
            if (gimick.GetType() == GIMICKTYPE.MOVEPANEL && nowUvPos == gimick.GetNowUvPos())
            {
                //当たり判定がクラウンにあるとき
                ans = true;

                //クラウンを当たったムーブパネルの矢印方向へ向ける。
                dir = gimick.GetDir();
            }
        }

        return ans;
    }

    //クラウンとプレイヤーとの当たり判定
    private bool ClownToPlayerCollisionCheck()
    {
        bool ans = false;
       
        ans = ActorToActorCollision(playerComponent);

        return ans;
    }

    //盤面外に行ったら削除する
    private void CrownDeleteCheck()
    {
        // This only marks the clown DEAD, which skips the movement block from the next frame. The
        // edge tested follows the current dir, so a clown turned by a panel is judged against its
        // new direction's edge.
        switch (dir)
        {
            case DIR.UP:

                if (nowUvPos.y >= 10)
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }

                break;

            case DIR.DOWN:

                if (nowUvPos.y <= -4)
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }

                break;

            case DIR.LEFT:

                if (nowUvPos.x <= -4)
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }

                break;

            case DIR.RIGHT:

                if (nowUvPos.x >= 10)
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }

                break;

            default:

                break;
        }
    }

    //角度情報からStageの外から間のおおよその距離の割合を求める
    public float getStageDistanceRate()
    {
        // ans stays 0 for any other dir, leaving the sprite fully transparent.
        float ans = 0;

        //縦方向の移動
        if (dir == DIR.UP || dir == DIR.DOWN)
        {
            if (actorRectTraComponent.anchoredPosition.y > 0)
            {
                // Distance from the centre in cells is |pos| / (parentSize / 6). Alpha is 1 within
                // four cells and falls to 0 at eight. Example: parentSize.y 600 and y -600 give 6
                // cells, so 1 - (6-4)/4 = 0.5.
                ans = 1 - (actorRectTraComponent.anchoredPosition.y / (parentSize.y / 6) - 4) / 4;
            }
            else
            {
                ans = 1 - (-actorRectTraComponent.anchoredPosition.y / (parentSize.y / 6) - 4) / 4;
            }
        }
        //横方向の移動
        else if (dir == DIR.RIGHT || dir == DIR.LEFT)
        {
            if (actorRectTraComponent.anchoredPosition.x > 0)
            {
                ans = 1 - (actorRectTraComponent.anchoredPosition.x / (parentSize.x / 6) - 4) / 4;
            }
            else
            {
                ans = 1 - (-actorRectTraComponent.anchoredPosition.x / (parentSize.x / 6) - 4) / 4;
            }
        }

        // Clamping keeps alpha at 1 inside the board and at 0 beyond eight cells.
        return Mathf.Clamp(ans, 0, 1);
    }
}
