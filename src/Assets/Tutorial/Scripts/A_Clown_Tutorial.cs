/*
 * Sends a tutorial clown across the board from a point outside the grid, one cell at a time. It
 * kills the player on contact unless InvisibleMode is on. Start moves it off-grid according to dir
 * and sets EXITWORK, and UpdateNormal switches it to MOVE once countFlg is false. From then on,
 * each frame it turns on move panels, picks the next cell with CrownMove and slides there with
 * CrownMoveSmooth. CrownDeleteCheck marks it DEAD once it is past the far side.
 */
using UnityEngine;

public class A_Clown_Tutorial : Actor
{
    /// <summary>
    /// Per-axis UV distance per 30 fps frame, computed in Start from parentSize and moveSpeed.
    /// </summary>
    Vector2 accel;

    void Start()
    {
        CrownInitializePosition();
        // PlayInAnimation overwrites this copied scale with 1 or -1 once the clown moves.
        actorRectTraComponent.localScale = _parent.localScale;

        // 初期化
        Cordinate = ConvertPosition(nowUvPos, parentSize);

        // 位置調整
        Cordinate.y += yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = Cordinate;

        accel = new Vector2(parentSize.x / 6.0f / (1000.0f * moveSpeed), parentSize.y / 6.0f / (1000.0f * moveSpeed));

        destUvPos = nowUvPos;
        pastUvPos = nowUvPos;

        //出撃中にする
        moveStatus = MOVESTATUS.EXITWORK;

        normalStatus = NORMALSTATUS.NONE;
    }

    void Update()
    {
        // ポーズ中はPause関数
        if (!SystemManagerSingleton.pauseFlg)
            UpdatePause();
        // 通常時はNormal関数
        else
        {
            // The clown advances timer itself. SetAsLastSibling after UpdateNormal overrides the
            // sibling index set there, so the clown draws above its siblings.
            UpdateNormal();
            timer++;
            actorRectTraComponent.SetAsLastSibling();
        }
    }

    protected override void UpdateNormal()
    {
        // Nothing moves before MOVE or after DEAD, but the anchored position below is still
        // refreshed every frame.
        if (moveStatus == MOVESTATUS.MOVE && normalStatus != NORMALSTATUS.DEAD)
        {
            //アニメーション再生
            PlayInAnimation();
            //移動床との当たり判定チェック
            MovePanelCollisionCheck();

            // 王冠の動き処理
            CrownMove();

            // 滑らかに移動
            CrownMoveSmooth();

            //無敵状態じゃなく、プレイヤーにあたったならプレイヤー死ぬ
            if (!SystemManagerSingleton.InvisibleMode && ClownToPlayerCollisionCheck())
            {
                playerComponent.SetNormalStatus(NORMALSTATUS.DEAD);
            }
            //王冠消すタイミングをチェック
            CrownDeleteCheck();
        }

        // 初期化
        Cordinate = ConvertPosition(nowUvPos, parentSize);

        // 位置調整
        Cordinate.y += yPositionCoordinate;

        actorRectTraComponent.anchoredPosition3D = Cordinate;


        if (moveStatus == MOVESTATUS.EXITWORK && !countFlg)
        {
            // Start leaves the clown in EXITWORK, so it waits off-grid until countFlg is false.
            // The switch happens after this frame's movement check, so motion starts on the next
            // frame.
            moveStatus = MOVESTATUS.MOVE;
        }
        actorRectTraComponent.SetSiblingIndex(_parent.GetSiblingIndex() - 2);
    }

    protected override void UpdatePause()
    {

    }

    private void CrownInitializePosition()
    {
        //キャラクターと十字架の座標の設定（初期化）
        switch (dir)
        {
            case DIR.UP:
                // Start cells lie outside the 1 to 6 grid, opposite the travel direction: UP
                // starts at row -3, DOWN at row 10, LEFT at column 10 and RIGHT at column -3. Any
                // other dir leaves the cell unchanged.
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

    private void PlayInAnimation()
    {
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
        }
    }


    private void CrownMove()
    {
        // There are no bounds or collision checks: the clown keeps stepping until CrownDeleteCheck
        // ends it. With DIR.NONE the destination stays put.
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
                default:
                    break;
            }
        }
    }

    private void CrownMoveSmooth()
    {
        // x and y use separate ifs, so both axes can move in the same frame; each is clamped to
        // the destination.
        if (nowUvPos.x < destUvPos.x)
        {
            nowUvPos.x += accel.x * (Time.deltaTime * 30.0f);
            if (nowUvPos.x >= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }
        else if (nowUvPos.x > destUvPos.x)
        {
            nowUvPos.x -= accel.x * (Time.deltaTime * 30.0f);
            if (nowUvPos.x <= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }
        if (nowUvPos.y < destUvPos.y)
        {
            nowUvPos.y += accel.y * (Time.deltaTime * 30.0f);
            if (nowUvPos.y >= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
        else if (nowUvPos.y > destUvPos.y)
        {
            nowUvPos.y -= accel.y * (Time.deltaTime * 30.0f);
            if (nowUvPos.y <= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
    }

    private bool MovePanelCollisionCheck()
    {
        //返り値用
        bool checkFlg = false;
        //当たり判定
        foreach (GimickBase checkPanel in gimickList)
        {
            //移動パネルかどうか確認
            if (checkPanel.GetType() == GIMICKTYPE.MOVEPANEL)
            {
                //座標が現在のUVなら
                if (nowUvPos == checkPanel.GetNowUvPos())
                {
                    // A panel redirects the clown only when it sits exactly on the panel's cell,
                    // which happens after a clamped slide. Because this runs before CrownMove, the
                    // next step already follows the panel. If several panels match, the last one
                    // in gimickList wins.
                    checkFlg = true;
                    //移動パネルの向きを王冠進行方向に移動パネルのもので上書き
                    dir = checkPanel.GetDir();
                }
            }
        }
        return checkFlg;
    }

    private bool ClownToPlayerCollisionCheck()
    {
        bool checkFlg = false;
        checkFlg = ActorToActorCollision(playerComponent);
        return checkFlg;
    }

    //王冠消去のタイミングをチェック
    private void CrownDeleteCheck()
    {
        switch (dir)
        {
            case DIR.UP:
                // A clown entering UP from row -3 is removed at row 10, 13 cells later, and DOWN
                // and LEFT end at -4. After a panel turn, the threshold of the new dir applies.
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
}
