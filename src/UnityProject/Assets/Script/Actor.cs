/*
 * Base MonoBehaviour for pieces on a 6×6 UI board. It holds their grid positions, status enums and
 * shared lists, and gives subclasses movement and overlap helpers. ConvertPosition turns grid
 * cells numbered 1 to 6 into anchored positions relative to the parent map.
 * EnemyInitializePosition parks a piece eight cells out from the centre on one side; InWork slides
 * it inward each frame until it snaps half a cell beyond the outer cells and switches to WAIT, and
 * ExitWork slides it back out until it is marked DEAD. The collision helpers compare pastUvPos,
 * nowUvPos and destUvPos with gimmicks, with the AttackManager's flag grid and direction list, and
 * with another Actor, while UpdateSiblingCheck moves the piece under a container chosen from its
 * destination row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-frame movement below is scaled by Time.deltaTime*30, so a step is tuned as if the game ran
/// at 30 frames per second. moveSpeed divides the step, so a larger moveSpeed makes the piece
/// slower: at 30 fps with moveSpeed 1, one cell takes 10 frames.
/// </summary>
public class Actor : MonoBehaviour {

    //【メモ】Acotor同士の干渉（重なり判定）について
    //　1.お互いに同じマスにいるとき
    //　2.敵キャラがマス間移動しているときと、その移動先のマスにプレイヤーがいるとき
    //　3.プレイヤーがマス間移動しているときと、その移動先のマスに敵キャラがいるとき

    //ミクロ単位
    protected const float oneLength = 1f;

    //方向
    protected DIR dir;
    //プレイヤー、敵キャラ、爆弾の識別
    protected ACTORTYPE actorType;
    //移動状態
    protected MOVESTATUS moveStatus;
    //通常状態
    protected NORMALSTATUS normalStatus;
    //攻撃状態
    protected ATTACKSTATUS attackStatus;

    //RectTransformコンポーネント
    [SerializeField]
    protected RectTransform actorRectTraComponent;
    //Imageコンポーネント
    [SerializeField]
    protected Image actorImageComponent;
    //プレイヤーコンポーネント
    protected A_Player playerComponent;
    //インスペクターからアタッチされる親のマップ
    [SerializeField]
    protected RectTransform _parent;
    //親の大きさ
    protected Vector2 parentSize;
    //移動スピード
    public float moveSpeed = 1.0f;
    //アニメーター
    [SerializeField]
    protected Animator motionAnimator;
    //爆弾リスト
    protected List<Actor> bombList = new List<Actor>();
    //ギミックリスト
    protected List<GimickBase> gimickList = new List<GimickBase>();
    //座標
    protected Vector2 pastUvPos;
    /// <summary>
    /// nowUvPos is the current grid position with column in x and row in y. The collision checks
    /// treat it as possibly lying between pastUvPos (the cell being left) and destUvPos (the cell
    /// being entered).
    /// </summary>
    protected Vector2 nowUvPos;
    /// <summary>
    /// destUvPos is the target cell. ActorToAttackCollision returns false at once when it lies
    /// outside 1..6, and UpdateSiblingCheck picks the row container from its truncated y.
    /// </summary>
    protected Vector2 destUvPos;

    //---------------------------
    //タイマー処理
    //---------------------------
    protected float timer;
    /// <summary>
    /// Starts true; it is only read and written through GetCountFlg and SetCountFlg here.
    /// </summary>
    protected bool countFlg = true;
    [SerializeField]
    protected int waitDuration;
    [SerializeField]
    protected int flashDuration;
    [SerializeField]
    protected int attackDuration;
    protected float waitStartFrame;
    protected float flashStartFrame;
    protected float attackStartFrame;
    /// <summary>
    /// Kept only through GetSibiling and SetSibiling. UpdateSiblingCheck reorders siblings directly
    /// and does not read it.
    /// </summary>
    protected int sib;
    //---------------------------
    //---------------------------

    protected bool effectFlg;

    /// <summary>
    /// Extra offset added to the final y only when a DOWN piece finishes InWork; other directions
    /// ignore it.
    /// </summary>
    [SerializeField]
    protected float yPositionCoordinate;
    protected Vector3 Cordinate;
    /// <summary>
    /// Must be assigned before ActorToAttackCollision runs, since that method reads its flag array
    /// and direction list without a null check.
    /// </summary>
    [SerializeField]
    protected AttackManager attackMgr;
    /// <summary>
    /// Row containers used by UpdateSiblingCheck. Index 0 serves row 6, index 5 serves row 1, and
    /// index 6 serves any destination row outside 1..6, so the array needs at least seven entries.
    /// </summary>
    protected RectTransform[] _parentSpecial;

    /// <summary>
    /// Empty hooks that subclasses override with their own per-state updates; the base versions do
    /// nothing.
    /// </summary>
    virtual protected void UpdateNormal() { }

    virtual protected void UpdatePause() { }

    /// <summary>
    /// Maps a cell to the centre of its sixth of the parent, measured from the parent's centre.
    /// With parentDefSize.x = 600: uv.x = 1 gives 600*(0.5/6) - 300 = -250, and uv.x = 6 gives 550
    /// - 300 = 250, so consecutive cells are 100 apart.
    /// </summary>
    protected Vector2 ConvertPosition(Vector2 uvPos, Vector2 parentDefSize)
    {

        //変換後の座標=親の大きさ×(マスのUV座標-0.5)/6-親の大きさ/2
        return new Vector2(
            (parentDefSize.x * ((uvPos.x - 0.5f) / 6)) - (parentDefSize.x / 2),
            (parentDefSize.y * ((uvPos.y - 0.5f) / 6)) - (parentDefSize.y / 2));
    }

    //マップインする
    protected void InWork()
    {
        // Called once per frame while entering. Each direction moves the piece toward the board
        // from the side EnemyInitializePosition placed it on. The check comes before the move, so
        // the last step can overshoot the 4-cell threshold, and the else branch then snaps to 3.5
        // cells. With parentSize.y = 600 and DIR.UP, y climbs from -800 until it passes -400, then
        // snaps to -350 and moveStatus becomes WAIT. An unknown dir does nothing, so the piece
        // never leaves its entering state through this method.
        switch (dir)
        {
            case DIR.UP:
                //下位置
                if ((parentSize.y / 6 * -4) >= actorRectTraComponent.anchoredPosition.y)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(actorRectTraComponent.anchoredPosition.x,
                        actorRectTraComponent.anchoredPosition.y + (parentSize.y / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f), 0);
                }
                else
                {
                    // Snapping here fixes the resting spot whatever the frame time was, so later
                    // distance and position maths start from an exact value.
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x,
                        (parentSize.y / 6 * -3.5f), 0);
                    moveStatus = MOVESTATUS.WAIT;
                }
                break;

            case DIR.DOWN:
                //上位置
                if ((parentSize.y / 6 * 4) <= actorRectTraComponent.anchoredPosition.y)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(actorRectTraComponent.anchoredPosition.x,
                        actorRectTraComponent.anchoredPosition.y - (parentSize.y / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f), 0);
                }
                else
                {
                    // Only DOWN adds yPositionCoordinate to its resting y, which shifts pieces
                    // that enter from the top.
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x,
                        (parentSize.y / 6 * 3.5f) + yPositionCoordinate, 0);
                    moveStatus = MOVESTATUS.WAIT;
                }
                break;

            case DIR.LEFT:
                //左位置
                if ((parentSize.x / 6 * 4) <= actorRectTraComponent.anchoredPosition.x)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x - (parentSize.x / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                }
                else
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        (parentSize.x / 6 * 3.5f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                    moveStatus = MOVESTATUS.WAIT;
                }
                break;

            case DIR.RIGHT:
                //右位置
                if ((parentSize.x / 6 * -4) >= actorRectTraComponent.anchoredPosition.x)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x + (parentSize.x / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                }
                else
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        (parentSize.x / 6 * -3.5f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                    moveStatus = MOVESTATUS.WAIT;
                }
                break;

            default:
                break;
        }
    }

    //マップアウトする
    protected void ExitWork()
    {
        // Called each frame while leaving. For the same dir it moves opposite to InWork, back
        // toward the spawn side at 8 cells out. DEAD is set on the first frame after the piece has
        // passed 8 cells, and the position is no longer changed after that. With parentSize.y =
        // 600 and DIR.UP, y falls by 600/6/(10*moveSpeed) per 30 fps frame until it is below -800.
        switch (dir)
        {
            case DIR.UP:
                //下位置
                if ((parentSize.y / 6 * -8) <= actorRectTraComponent.anchoredPosition.y)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x,
                        actorRectTraComponent.anchoredPosition.y - (parentSize.y / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f), 0);
                }
                else
                {
                    // Only normalStatus changes here; moveStatus and the GameObject are left as
                    // they are for other code to act on.
                    normalStatus = NORMALSTATUS.DEAD;
                }
                break;

            case DIR.DOWN:
                if ((parentSize.y / 6 * 8) >= actorRectTraComponent.anchoredPosition.y)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x,
                        actorRectTraComponent.anchoredPosition.y + (parentSize.y / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f), 0);
                }
                else
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }
                break;

            case DIR.LEFT:
                if ((parentSize.x / 6 * 8) >= actorRectTraComponent.anchoredPosition.x)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x + (parentSize.x / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                }
                else
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }
                break;

            case DIR.RIGHT:
                if ((parentSize.x / 6 * -8) <= actorRectTraComponent.anchoredPosition.x)
                {
                    actorRectTraComponent.anchoredPosition3D = new Vector3(
                        actorRectTraComponent.anchoredPosition.x - (parentSize.x / 6 / (10 * moveSpeed)) * (Time.deltaTime * 30f),
                        actorRectTraComponent.anchoredPosition.y, 0);
                }
                else
                {
                    normalStatus = NORMALSTATUS.DEAD;
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Places the piece 8 cells out from the centre on the side that matches dir. The coordinate
    /// along that edge is taken from nowUvPos through ConvertPosition, so nowUvPos and parentSize
    /// must already hold the lane and map size. With parentSize 600 and DIR.UP, nowUvPos.x = 2
    /// gives (-150, -800). An unknown dir leaves the position untouched.
    /// </summary>
    protected void EnemyInitializePosition()
    {
        switch (dir)
        {
            case DIR.UP:
                actorRectTraComponent.anchoredPosition3D = new Vector3(
                   ConvertPosition(nowUvPos, parentSize).x, (parentSize.y / 6 * -8), 0);
                break;

            case DIR.DOWN:
                actorRectTraComponent.anchoredPosition3D = new Vector3(
                   ConvertPosition(nowUvPos, parentSize).x, (parentSize.y / 6 * 8), 0);
                break;
            case DIR.LEFT:
                actorRectTraComponent.anchoredPosition3D = new Vector3(
                  (parentSize.x / 6 * 8), ConvertPosition(nowUvPos, parentSize).y, 0);
                break;

            case DIR.RIGHT:
                actorRectTraComponent.anchoredPosition3D = new Vector3(
                    (parentSize.x / 6 * -8), ConvertPosition(nowUvPos, parentSize).y, 0);
                break;

            default:
                break;
        }
    }

    //ギミックと目的地座標の判定
    protected bool ActorDestToGimickCollision(GIMICKTYPE type)
    {
        // Scans the whole list without stopping early. An empty list returns false, and several
        // matching gimmicks still return just true. Only the type and the position match here; the
        // gimmick's flag is not checked.
        bool flg = false;
        foreach (GimickBase gimick in gimickList)
        {
            if (type == gimick.GetType() && destUvPos == gimick.GetNowUvPos())
            {
                flg = true; //if trueの条件：今の位置情報がギミックの現在位置情報と位置が重なっているとき
            }
        }
        return flg;
    }

    //ギミックと現在座標の判定
    protected bool ActorNowToGimickCollision(GIMICKTYPE type)
    {
        // Like the destination check, but compared against the current cell and also requiring the
        // gimmick's GetFlg() to be true. nowUvPos must equal the gimmick position exactly under
        // Vector2 ==, so a piece partway between cells does not match.
        bool flg = false;
        foreach (GimickBase gimick in gimickList)
        {
            if (type == gimick.GetType() && nowUvPos == gimick.GetNowUvPos() && gimick.GetFlg())
            {
                flg = true; //if trueの条件：今の位置情報がギミックの現在位置情報と位置が重なっていて、トラップフラグが立っている時
            }
        }
        return flg;
    }

    /// <summary>
    /// First picks the cell the piece counts as occupying and reads that cell's flag from the
    /// AttackManager grid. Then it looks at the active attack directions: a piece crossing one cell
    /// boundary is also hit when an attack entry sits on either its clamped past cell or its
    /// destination cell.
    /// </summary>
    protected bool ActorToAttackCollision()
    {
        //盤面に収まっているものだけ攻撃判定を行う
        if (destUvPos.x < 1 ||
            destUvPos.x > 6 ||
            destUvPos.y < 1 ||
            destUvPos.y > 6)
        {
            return false;
        }

        bool flg = false;

        //行動している方向を取得
        Vector2 vec = new Vector2(Mathf.Abs(nowUvPos.x - pastUvPos.x), Mathf.Abs(nowUvPos.y - pastUvPos.y));
        // vec is how far the piece has come from pastUvPos and destVec is how far it still has to
        // go. Whichever is smaller decides which cell it counts as standing on.
        Vector2 destVec = new Vector2(Mathf.Abs(nowUvPos.x - destUvPos.x), Mathf.Abs(nowUvPos.y - destUvPos.y));

        //盤面内に収めた座標
        Vector2 clampedPastPos = new Vector2(Mathf.Clamp(pastUvPos.x, 1f, 6f), Mathf.Clamp(pastUvPos.y, 1f, 6f));
        Vector2 clampedDestPos = new Vector2(Mathf.Clamp(destUvPos.x, 1f, 6f), Mathf.Clamp(destUvPos.y, 1f, 6f));

        // With past (2,3), dest (3,3) and now (2.4,3), vec.x = 0.4 is less than destVec.x = 0.6,
        // so the past cell is used at index (3-1)*6+(2-1) = 13. At now (2.6,3) the destination is
        // used at index 14. When the piece stands still both vectors are zero and the destination
        // cell is used.
        if (vec.x < destVec.x || vec.y < destVec.y)
        {
            // pastUvPos can lie off the board while a piece enters, so the clamped copy keeps the
            // index inside the 36 cells. destUvPos is already in range because of the early
            // return.
            flg = attackMgr.GetAttackingFlag()[((int)clampedPastPos.y - 1) * 6 + ((int)clampedPastPos.x - 1)]; //二次元配列を一次元化
        }
        else
        {
            flg = attackMgr.GetAttackingFlag()[((int)clampedDestPos.y - 1) * 6 + ((int)clampedDestPos.x - 1)]; //二次元配列を一次元化
        }

        //攻撃の効果時間中のとき
        List<Vector3> atkDir = attackMgr.GetAttackingDir();
        // Each entry packs a cell in x and y and a DIR value in z. An empty list leaves the flag
        // from the grid lookup unchanged.
        for (int i = 0; i < atkDir.Count; i++)
        {
            // The float z is cast to int and then to DIR, so it must hold an exact enum value.
            switch ((DIR)(int)atkDir[i].z)
            {
                case DIR.DOWN:
                    // The direction cases only apply while the piece is mid-move (now differs from
                    // dest) by exactly one cell along one axis. DOWN matches a move to y+1, UP to
                    // y-1, RIGHT to x-1 and LEFT to x+1, following the subtraction written in each
                    // case.
                    if ((pastUvPos.y - destUvPos.y) == -1 && nowUvPos != destUvPos)
                    {
                        flg = flg
                            || (clampedPastPos.x == atkDir[i].x && clampedPastPos.y == atkDir[i].y)
                            || (clampedDestPos.x == atkDir[i].x && clampedDestPos.y == atkDir[i].y);
                    }
                    break;
                case DIR.UP:
                    if ((pastUvPos.y - destUvPos.y) == 1 && nowUvPos != destUvPos)
                    {
                        flg = flg
                            || (clampedPastPos.x == atkDir[i].x && clampedPastPos.y == atkDir[i].y)
                            || (clampedDestPos.x == atkDir[i].x && clampedDestPos.y == atkDir[i].y);
                    }
                    break;
                case DIR.RIGHT:
                    if ((pastUvPos.x - destUvPos.x) == 1 && nowUvPos != destUvPos)
                    {
                        flg = flg
                            || (clampedPastPos.x == atkDir[i].x && clampedPastPos.y == atkDir[i].y)
                            || (clampedDestPos.x == atkDir[i].x && clampedDestPos.y == atkDir[i].y);
                    }
                    break;
                case DIR.LEFT:
                    if ((pastUvPos.x - destUvPos.x) == -1 && nowUvPos != destUvPos)
                    {
                        flg = flg
                            || (clampedPastPos.x == atkDir[i].x && clampedPastPos.y == atkDir[i].y)
                            || (clampedDestPos.x == atkDir[i].x && clampedDestPos.y == atkDir[i].y);
                    }
                    break;
            }
        }
        return flg;
    }

    /// <summary>
    /// Reparents the piece under the container for its destination row. The one-argument SetParent
    /// keeps the world position, so the piece does not jump on screen.
    /// </summary>
    protected void UpdateSiblingCheck()
    {
        //子要素の順番を、下にあるマスから元に戻す
        bool AirFlg = false;
        // The cast truncates destUvPos.y, so only whole rows 1..6 pick a row container. The
        // default case uses index 6 and leaves AirFlg false, so sibling order is never changed
        // there.
        switch ((int)destUvPos.y) //目的地の行番号を調べる
        {
            case 1:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[5];
                this.actorRectTraComponent.SetParent(_parentSpecial[5]);
                break;
            case 2:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[4];
                this.actorRectTraComponent.SetParent(_parentSpecial[4]);
                break;
            case 3:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[3];
                this.actorRectTraComponent.SetParent(_parentSpecial[3]);
                break;
            case 4:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[2];
                this.actorRectTraComponent.SetParent(_parentSpecial[2]);
                break;
            case 5:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[1];
                this.actorRectTraComponent.SetParent(_parentSpecial[1]);
                break;
            case 6:
                AirFlg = this.actorRectTraComponent.parent != _parentSpecial[0];
                this.actorRectTraComponent.SetParent(_parentSpecial[0]);
                break;
            default:
                // Off-board rows share this single container, so pieces here keep whatever sibling
                // order they already had.
                this.actorRectTraComponent.SetParent(_parentSpecial[6]);
                break;
        }
        // Sibling order is only touched when the parent actually changed. Moving to a larger row
        // puts the piece last, which Unity UI draws on top; moving to a smaller row puts it first,
        // which is drawn beneath its new siblings. A move within the same row changes nothing.
        if (AirFlg)
        {
            //入る位置の判定フラグ(リストの下から上に走査するので、プレイヤーから見て手前側は一番下にいく)
            if (destUvPos.y - nowUvPos.y > 0)
            {
                //一番下に持ってきたら爆弾が手前にくる
                this.actorRectTraComponent.SetAsLastSibling();
            }
            else if (destUvPos.y - nowUvPos.y < 0)
            {
                //一番上に持ってきたら爆発が手前にくる
                this.actorRectTraComponent.SetAsFirstSibling();
            }
        }
    }
    /// <summary>
    /// Checks the x and y axes separately, each time pairing one cell for this actor with one cell
    /// for toActor. This actor counts as being on its past cell while it is nearer to it than to
    /// its destination, otherwise on nowUvPos. toActor counts as past or destination by the same
    /// nearness rule. Any pair that matches on either axis sets the result.
    /// </summary>
    protected bool ActorToActorCollision(Actor toActor)
    {
        bool flg = false;
        Vector2 vec = new Vector2(Mathf.Abs(nowUvPos.x - pastUvPos.x), Mathf.Abs(nowUvPos.y - pastUvPos.y));
        Vector2 destVec = new Vector2(Mathf.Abs(nowUvPos.x - destUvPos.x), Mathf.Abs(nowUvPos.y - destUvPos.y));
        Vector2 toActorVec = new Vector2(Mathf.Abs(toActor.GetNowUvPos().x - toActor.GetPastUvPos().x),
                                         Mathf.Abs(toActor.GetNowUvPos().y - toActor.GetPastUvPos().y));
        Vector2 toActorDestVec = new Vector2(Mathf.Abs(toActor.GetNowUvPos().x - toActor.GetDestUvPos().x),
                                             Mathf.Abs(toActor.GetNowUvPos().y - toActor.GetDestUvPos().y));

        // With this actor moving from (2,3) to (3,3) at now (2.3,3), its past cell (2,3) is used.
        // A toActor standing still on (2,3) has both x distances zero, so its destination (2,3) is
        // compared and a hit is found.
        if (vec.x < destVec.x)
        {
            if (toActorVec.x < toActorDestVec.x)
            {
                if (pastUvPos == toActor.GetPastUvPos())
                {
                    flg = true;
                }
            }
            else
            {
                if (pastUvPos == toActor.GetDestUvPos())
                {
                    flg = true;
                }
            }
        }
        else
        {
            if (toActorVec.x < toActorDestVec.x)
            {
                if (nowUvPos == toActor.GetPastUvPos())
                {
                    flg = true;
                }
            }
            else
            {
                if (nowUvPos == toActor.GetDestUvPos())
                {
                    flg = true;
                }
            }
        }

        // This is the same rule on the y axis. An actor moving only along x has vec.y and
        // destVec.y both zero, so this block falls to comparing nowUvPos exactly.
        if (vec.y < destVec.y)
        {
            if (toActorVec.y < toActorDestVec.y)
            {
                if (pastUvPos == toActor.GetPastUvPos())
                {
                    flg = true;
                }
            }
            else
            {
                if (pastUvPos == toActor.GetDestUvPos())
                {
                    flg = true;
                }
            }
        }
        else
        {
            if (toActorVec.y < toActorDestVec.y)
            {
                if (nowUvPos == toActor.GetPastUvPos())
                {
                    flg = true;
                }
            }
            else
            {
                if (nowUvPos == toActor.GetDestUvPos())
                {
                    flg = true;
                }
            }
        }

        //複数の行動が重なった時に角をまたいで移動されないための判定（やや特殊）
        if (toActorVec == toActorDestVec && nowUvPos == toActor.GetNowUvPos())
        {
            // This catches a toActor that is either standing still or exactly halfway, where both
            // its distances are equal, when it shares this actor's current position exactly.
            flg = true;
        }

        //進行方向の後ろに敵がいるばあい（プレイヤーと敵キャラの位置が重なるバグ対処）
        if(toActor.GetActorType() == ACTORTYPE.PLAYER)
        {
            // The switch is on this actor's own dir, but each case tests the player's movement.
            // DOWN means the player is moving to y+1, UP to y-1, RIGHT to x-1 and LEFT to x+1, and
            // the player must be mid-move. Rounding nowUvPos lets a piece between cells match the
            // player's past or destination cell.
            switch (dir) {
                case DIR.DOWN:
                    if ((toActor.GetPastUvPos().y - toActor.GetDestUvPos().y) == -1 && toActor.GetNowUvPos() != toActor.GetDestUvPos())
                    {
                        flg |= (RoundVector2(this.nowUvPos) == toActor.GetPastUvPos()
                        || RoundVector2(this.nowUvPos) == toActor.GetDestUvPos());
                    }
                    break;
                case DIR.UP:
                    if ((toActor.GetPastUvPos().y - toActor.GetDestUvPos().y) == 1 && toActor.GetNowUvPos() != toActor.GetDestUvPos())
                    {
                        flg |= (RoundVector2(this.nowUvPos) == toActor.GetPastUvPos()
                        || RoundVector2(this.nowUvPos) == toActor.GetDestUvPos());
                    }
                    break;
                case DIR.RIGHT:
                    if ((toActor.GetPastUvPos().x - toActor.GetDestUvPos().x) == 1 && toActor.GetNowUvPos() != toActor.GetDestUvPos())
                    {
                        flg |= (RoundVector2(this.nowUvPos) == toActor.GetPastUvPos()
                        || RoundVector2(this.nowUvPos) == toActor.GetDestUvPos());
                    }
                    break;
                case DIR.LEFT:
                    if ((toActor.GetPastUvPos().x - toActor.GetDestUvPos().x) == -1 && toActor.GetNowUvPos() != toActor.GetDestUvPos())
                    {
                        flg |= (RoundVector2(this.nowUvPos) == toActor.GetPastUvPos()
                        || RoundVector2(this.nowUvPos) == toActor.GetDestUvPos());
                    }
                    break;
            }
        }
        return flg;
    }

    /// <summary>
    /// Mathf.Round sends exact halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4. A
    /// piece exactly halfway can therefore round to either of its two cells depending on parity.
    /// </summary>
    Vector2 RoundVector2(Vector2 v)
    {
        return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
    }

    /// <summary>
    /// Reports whether both actors are heading to the same cell, compared with Vector2 ==, which
    /// tolerates tiny float differences.
    /// </summary>
    protected bool ActorToActorDestCollision(Actor toActor)
    {
        bool flg = false;
        if (destUvPos == toActor.GetDestUvPos())
        {
            flg = true;
        }
        return flg;
    }

    public void SetPlayerComponent(A_Player playerComponent)
    {
        this.playerComponent = playerComponent;
    }

    public A_Player GetPlayerComponent()
    {
        return playerComponent;
    }

    public void SetDir(DIR dir)
    {
        this.dir = dir;
    }

    public DIR GetDir()
    {
        return dir;
    }

    public void SetActorType(ACTORTYPE actorType)
    {
        this.actorType = actorType;
    }

    public ACTORTYPE GetActorType()
    {
        return actorType;
    }

    public void SetMoveStatus(MOVESTATUS moveStatus)
    {
        this.moveStatus = moveStatus;
    }

    public MOVESTATUS GetMoveStatus()
    {
        return moveStatus;
    }

    public void SetNormalStatus(NORMALSTATUS normalStatus)
    {
        this.normalStatus = normalStatus;
    }

    public NORMALSTATUS GetNormalStatus()
    {
        return normalStatus;
    }

    public void SetAttackStatus(ATTACKSTATUS attackStatus)
    {
        this.attackStatus = attackStatus;
    }

    public ATTACKSTATUS GetAttackStatus()
    {
        return attackStatus;
    }

    /// <summary>
    /// Only the field changes here; the RectTransform's real parent is changed in
    /// UpdateSiblingCheck.
    /// </summary>
    public void SetParent(RectTransform _parent)
    {
        this._parent = _parent;
    }

    public RectTransform GetParent()
    {
        return _parent;
    }

    /// <summary>
    /// Every position formula divides this size by 6 to get one cell, so it must be set before
    /// ConvertPosition, InWork, ExitWork or getStageDistanceRate are used; a zero size puts
    /// everything at the origin.
    /// </summary>
    public void SetParentSize(Vector2 parentSize)
    {
        this.parentSize = parentSize;
    }

    public Vector2 GetParentSize()
    {
        return parentSize;
    }

    public void SetPastUvPos(Vector2 pastUvPos)
    {
        this.pastUvPos = pastUvPos;
    }

    public Vector2 GetPastUvPos()
    {
        return pastUvPos;
    }

    public void SetNowUvPos(Vector2 nowUvPos)
    {
        this.nowUvPos = nowUvPos;
    }

    public Vector2 GetNowUvPos()
    {
        return nowUvPos;
    }

    public void SetDestUvPos(Vector2 destUvPos)
    {
        this.destUvPos = destUvPos;
    }

    public Vector2 GetDestUvPos()
    {
        return destUvPos;
    }

    /// <summary>
    /// Stores the caller's list reference rather than a copy, so later changes to that list are
    /// seen here and by every other actor given the same list.
    /// </summary>
    public void SetBombList(List<Actor> bombList)
    {
        this.bombList = bombList;
    }

    public List<Actor> GetBombList()
    {
        return bombList;
    }

    /// <summary>
    /// The gimmick collision checks iterate this exact list, so it must not be modified while they
    /// run.
    /// </summary>
    public void SetGimickList(List<GimickBase> gimickList)
    {
        this.gimickList = gimickList;
    }

    public List<GimickBase> GetGimickList()
    {
        return gimickList;
    }

    public float GetTimer()
    {
        return timer;
    }

    public void SetTimer(float timer)
    {
        this.timer = timer;
    }

    public int GetSibiling()
    {
        return sib;
    }

    public void SetSibiling(int sib)
    {
        this.sib = sib;
    }

    public bool GetEffectFlg()
    {
        return effectFlg;
    }

    public void SetEffectFlg(bool flg)
    {
        effectFlg = flg;
    }

    public bool GetCountFlg()
    {
        return countFlg;
    }

    public void SetCountFlg(bool flg)
    {
        countFlg = flg;
    }

    public int GetWaitDuration()
    {
        return waitDuration;
    }

    public void SetWaitDuration(int waitDuration)
    {
        this.waitDuration = waitDuration;
    }

    public int GetFlashDuration()
    {
        return flashDuration;
    }

    public void SetFlashDuration(int flashDuration)
    {
        this.flashDuration = flashDuration;
    }

    public int GetAttackDuration()
    {
        return attackDuration;
    }

    public void SetAttackDuration(int attackDuration)
    {
        this.attackDuration = attackDuration;
    }

    public void SetAttackManager(AttackManager attackMgr)
    {
        this.attackMgr = attackMgr;
    }

    /// <summary>
    /// The array reference is kept as is and indexed by UpdateSiblingCheck with the layout
    /// described on _parentSpecial.
    /// </summary>
    public void SetParentSpecial(RectTransform[] tra)
    {
        _parentSpecial = tra;
    }

    //Y座標でどれだけ遠くに向かっているかを返す
    public float getStageDistanceRate()
    {
        // Gives 0 at the spawn distance of 8 cells and 1 at 4 cells, measured on the axis for dir.
        // With a cell of 100 and DIR.UP at y = -600, -(-600)/100 = 6, so 1 - (6-4)/4 = 0.5. An
        // unknown dir leaves 0.
        float traY = 0;
        switch (dir)
        {
            case DIR.UP:
                // At the InWork resting spot of -3.5 cells the raw value is 1 - (3.5-4)/4 = 1.125,
                // which the final clamp reduces to 1.
                traY = 1.0f - ((-actorRectTraComponent.anchoredPosition.y / (parentSize.y / 6) - 4) / 4);
                break;

            case DIR.DOWN:
                traY = 1.0f - ((actorRectTraComponent.anchoredPosition.y / (parentSize.y / 6) - 4) / 4);
                break;

            case DIR.LEFT:
                traY = 1.0f - ((actorRectTraComponent.anchoredPosition.x / (parentSize.x / 6) - 4) / 4);
                break;

            case DIR.RIGHT:
                traY = 1.0f - ((-actorRectTraComponent.anchoredPosition.x / (parentSize.x / 6) - 4) / 4);
                break;
        }

        // The clamp also catches positions beyond 8 cells during ExitWork, which would otherwise
        // go below 0.
        return Mathf.Clamp(traY, 0f, 1f);
    }
}
