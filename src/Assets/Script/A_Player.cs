/*
 * Moves the player piece on a grid whose cells run from 1 to 6 on each axis. Each frame, Update
 * turns swipe or arrow-key input into a one-cell target in destUvPos, slides nowUvPos toward it
 * half a cell per frame, and then applies the effects of the cell it lands on. The movement
 * methods share three positions: nowUvPos is the drawn position, destUvPos is the target, and
 * pastUvPos is the cell the move started from, which is the rollback point when a bomb blocks the
 * move. Landing effects switch normalStatus between NONE, SAND, IVY and DEAD, and
 * NormalStatusUpdate then runs the sand, vine-tap and poison timers for those states. Shared flags
 * and counters are read from and written to SystemManagerSingleton, and GetDeadStatus reports the
 * cause of death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Player behaviour on top of Actor, from which the grid positions, status enums, gimmick and bomb
/// lists and collision helpers used here are inherited.
/// </summary>
public class A_Player : Actor
{
    /// <summary>
    /// Smoothing step: PlayerMoveSmooth sets it to 0.5 whenever it moves, and the arrival branch
    /// resets it to 0.
    /// </summary>
    protected float accel = 0;

    public int ivyCount = 0;
    /// <summary>
    /// Elapsed OVE effect time in units of deltaTime × 30; it advances only while unpaused.
    /// </summary>
    protected float oveCount = 0;
    [SerializeField]
    protected Text childtext;
    [SerializeField]
    protected Image countDownFrame;
    [SerializeField]
    protected Image touchAnimation;

    /// <summary>
    /// Sand countdown counted in frames, not seconds; every reset restores 3 * 60.
    /// </summary>
    protected int sandTimer = 3 * 60;

    /// <summary>
    /// Poison countdown in seconds, reduced only on the poison stage and refilled by picking up a
    /// plant.
    /// </summary>
    protected float poisonCount = 10;

    protected DEADSTATUS deadStatus;

    /// <summary>
    /// Set only when a move starts from input or a Force* call. Landing on ivy enters IVY only
    /// while this is true, and leaving IVY clears it, so standing still on ivy does not retrigger
    /// the vine.
    /// </summary>
    public bool ivyFlg = false;
    protected int moveCounter = 0;
    /// <summary>
    /// Makes Update run the start-cell adjustment on its first frame only.
    /// </summary>
    protected bool firstFlg = true;

    public Animator auraAnimator;
    public Image auraImage;

    public int plantHealCount = 10;

    public float itemLimitCount = 300;

    /// <summary>
    /// Number of taps available each time IVY is entered; ivyCount is reset to it in Start and on
    /// leaving IVY.
    /// </summary>
    public int defaultIvyCount = 3;

    public int sandLimitTime = 180;

    // Use this for initialization
    void Start()
    {
        // UI系初期化
        dir = DIR.NONE;
        // ConvertPosition maps grid coordinates into this parent rectangle, so its size is
        // captured once and reused for every later position update.
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);
        if (SystemManagerSingleton.isTutorial == true)
        {
            nowUvPos = new Vector2(2, 5);
            pastUvPos = nowUvPos;
            destUvPos = nowUvPos;
        }
        else
        {
            nowUvPos = new Vector2(2, 5);
            pastUvPos = nowUvPos;
            destUvPos = nowUvPos;
        }
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        actorRectTraComponent.localScale = _parent.localScale;

        ivyCount = defaultIvyCount;
        sandTimer = 3 * 60;
        poisonCount = 10;
        // Alpha 0 hides the countdown text and its frame until a sand or poison countdown shows
        // them.
        childtext.color = new Color(0, 0, 0, 0);
        countDownFrame.color = new Color(0, 0, 0, 0);
        // Publishes the starting tap count to the singleton, which NormalStatusUpdate keeps in
        // step while in IVY.
        SystemManagerSingleton.defaultIvyCount = defaultIvyCount;
        SystemManagerSingleton.ivyCount = defaultIvyCount;
        deadStatus = DEADSTATUS.NONE;

        moveCounter = 0;
        // STAY together with dir NONE is the condition PlayerInput requires before it accepts a
        // move.
        moveStatus = MOVESTATUS.STAY;
    }

    // Update is called once per frame
    void Update()
    {
        // First frame only: while the start cell holds a pole, lava or ivy, the player shifts one
        // column right, and once x passes 6 the position is set to (6,4). For example, from (2,5)
        // with poles at (2,5) and (3,5), the player ends at (4,5).
        if(firstFlg == true)
        {
            while (ActorNowToGimickCollision(GIMICKTYPE.POLE) == true || ActorNowToGimickCollision(GIMICKTYPE.LAVA) == true
                || ActorNowToGimickCollision(GIMICKTYPE.IVY) == true)
            {
                nowUvPos.x += 1;
                pastUvPos = nowUvPos;
                destUvPos = nowUvPos;
                if(nowUvPos.x > 6)
                {
                    nowUvPos = new Vector2(6, 4);
                    pastUvPos = nowUvPos;
                    destUvPos = nowUvPos;
                }
            }
            // The loop edits only grid values, so the result is applied to the RectTransform here.
            actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
            firstFlg = false;
        }

        //一時停止じゃなかったら
    if (SystemManagerSingleton.pauseFlg == false)
        {

            //ノーマル時更新
            UpdateNormal();

            // 追加
            if (SystemManagerSingleton.getOveFlg == true)
            {
                // Advances 30 units per second, so with the default itemLimitCount of 300 the
                // effect ends after 300 / 30 = 10 seconds.
                oveCount += Time.deltaTime * 30;
            }

            // 効果切れ
            if (SystemManagerSingleton.getOveFlg == true && oveCount >= itemLimitCount)
            {
                SystemManagerSingleton.getOveFlg = false;
                oveCount = 0;
            }

        }
        else
        {
            //一時停止しているときの更新
            UpdatePause();
        }
    }

    //通常時更新
    void UpdateNormal()
    {
        // Once DEAD, nothing here runs, so the player stops taking input and stays where it died;
        // deadStatus keeps the cause.
        if (normalStatus != NORMALSTATUS.DEAD)
        {
            //プレイヤー操作命令
            PlayerInput();
            //プレイヤー動作
            PlayerMove();

            // InvisibleMode skips the state timers and the attack check, but the input and
            // movement above still run.
            if (SystemManagerSingleton.InvisibleMode == false)
            {
                //ノーマル時の一定間隔で動くやつの更新
                NormalStatusUpdate();

                //攻撃あたり判定
                if (ActorToAttackCollision() == true)
                {
                    // SetAsLastSibling moves the player to the end of its parent's children so it
                    // draws above the other board pieces, as every death path does.
                    deadStatus = DEADSTATUS.ATTACK;
                    normalStatus = NORMALSTATUS.DEAD;
                    actorRectTraComponent.SetAsLastSibling();
                }
            }

            //なめらかな移動
            actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        }
        else
        {
            //死んだときの更新処理
        }
    }

    //一時停止時更新
    void UpdatePause()
    {
    }

    //プレイヤー操作命令
    void PlayerInput()
    {
        // GetSlideDir codes 0 to 3 give up, down, left and right, and the arrow keys give the same
        // moves. A move is accepted only when no direction is pending and the previous move has
        // finished. The first accepted direction returns, so up wins over the others in the same
        // frame. Accepting a move records the start cell and refills the sand timer, which is how
        // stepping off sand cancels its countdown.
        if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 0 || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (dir == DIR.NONE && moveStatus == MOVESTATUS.STAY)
            {
                dir = DIR.UP;
                ivyFlg = true;
                pastUvPos = nowUvPos;
                sandTimer = 3 * 60;
                return;
            }
        }
        if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 1 || Input.GetKeyDown(KeyCode.DownArrow))
        {
            
            if (dir == DIR.NONE && moveStatus == MOVESTATUS.STAY)
            {
                dir = DIR.DOWN;
                ivyFlg = true;
                pastUvPos = nowUvPos;
                sandTimer = 3 * 60;
                return;
            }
        }
        if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 2 || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (dir == DIR.NONE && moveStatus == MOVESTATUS.STAY)
            {
                dir = DIR.LEFT;
                ivyFlg = true;
                pastUvPos = nowUvPos;
                sandTimer = 3 * 60;
                return;
            }
        }   
        if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 3 || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (dir == DIR.NONE && moveStatus == MOVESTATUS.STAY)
            {
                dir = DIR.RIGHT;
                ivyFlg = true;
                pastUvPos = nowUvPos;
                sandTimer = 3 * 60;
            }
        } 
    }

    /// <summary>
    /// Runs only in states that allow walking; in IVY or DEAD, any pending direction is discarded
    /// at the bottom. A direction is consumed in one frame: the target moves one cell, the sound
    /// and animation play, and dir returns to NONE. Later frames fall into the NONE case, which
    /// slides toward the target.
    /// </summary>
    void PlayerMove()
    {
        if(normalStatus == NORMALSTATUS.NONE || normalStatus == NORMALSTATUS.SAND
            || normalStatus == NORMALSTATUS.POISON)
        {
            // Slip tiles are checked every frame before the switch, so a slide can keep extending
            // the target while the player is still moving.
            SlipCheck();

            switch (dir)
            {
                //上に進む
                case DIR.UP:
                    // At the grid edge the target stays unchanged and moveStatus is not set to
                    // MOVE, yet the sound and animation still play.
                    if (destUvPos.y < 6)
                    {
                        destUvPos.y = destUvPos.y + 1;
                        moveStatus = MOVESTATUS.MOVE;
                    }

                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(2);
                    motionAnimator.Play("Up", -1, 0.0f);

                    dir = DIR.NONE;


                    // nowUvPos is still the starting cell here, so the Now-based checks look at
                    // the cell being left while the sand check looks at the new target; a NONE
                    // result ends a SAND state as the player steps off.
                    if (SystemManagerSingleton.InvisibleMode == false) { PlayerCollisionCheckStatus(); }

                    break;

                //下に進む
                case DIR.DOWN:
                    if (destUvPos.y > 1)
                    {
                        destUvPos.y = destUvPos.y - 1;
                        moveStatus = MOVESTATUS.MOVE;
                    }
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(2);
                    motionAnimator.Play("Down", -1, 0.0f);
                    dir = DIR.NONE;


                    if (SystemManagerSingleton.InvisibleMode == false)
                    { PlayerCollisionCheckStatus(); }

                    break;

                //左に進む
                case DIR.LEFT:
                    if (destUvPos.x > 1)
                    {
                        destUvPos.x = destUvPos.x - 1;
                        moveStatus = MOVESTATUS.MOVE;
                    }
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(2);
                    motionAnimator.Play("Left", -1, 0.0f);
                    dir = DIR.NONE;


                    if (SystemManagerSingleton.InvisibleMode == false)
                    {
                        PlayerCollisionCheckStatus();
                    }
                        

                    break;

                //右に進む
                case DIR.RIGHT:
                    if (destUvPos.x < 6)
                    {
                        destUvPos.x = destUvPos.x + 1;
                        moveStatus = MOVESTATUS.MOVE;
                    }
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(2);
                    motionAnimator.Play("Right", -1, 0.0f);
                    dir = DIR.NONE;


                    if (SystemManagerSingleton.InvisibleMode == false)
                    {
                        PlayerCollisionCheckStatus();
                    }

                    break;

                //停止中
                case DIR.NONE:
                    // Arrival: the landing cell's effects apply, and ivy is entered only when the
                    // move came from input. Setting STAY re-enables PlayerInput.
                    if (nowUvPos == destUvPos)
                    {
                        PlayerCollisionCheckStatus();
                        accel = 0;
                        if (ActorDestToGimickCollision(GIMICKTYPE.IVY) && ivyFlg)
                        {
                            moveStatus = MOVESTATUS.STAY;
                            normalStatus = NORMALSTATUS.IVY;
                        }
                        else{
                            moveStatus = MOVESTATUS.STAY;
                        }



                        moveStatus = MOVESTATUS.STAY;
                    }
                    else
                    {
                        PlayerMoveSmooth();
                    }
                    break;

                default:
                    break;
            }
        }else{
            dir = DIR.NONE;
        }
    }

    /// <summary>
    /// On a slip tile, keeps the player sliding by pushing destUvPos one more cell in the direction
    /// read from nowUvPos against pastUvPos, so only straight moves slide, and the grid edge stops
    /// them. pastUvPos advances once it is two cells behind. Example: past (2,3) and now (2,4) give
    /// dest (2,5); arriving on another slip tile at (2,5) moves past to (2,4) and dest to (2,6).
    /// </summary>
    void SlipCheck()
    {
        if (ActorNowToGimickCollision(GIMICKTYPE.SLIP))
        {
            if (nowUvPos.x == pastUvPos.x && nowUvPos.y != pastUvPos.y)
            {
                if (nowUvPos.y > pastUvPos.y)
                {
                    if(destUvPos.y < 6)
                    {
                        if (Mathf.Abs(nowUvPos.y - pastUvPos.y) >= 2)
                        {
                            pastUvPos.y++;
                        }
                        destUvPos.y++;    
                    }
                    else
                    {
                        return;
                    }
                }
                else if (nowUvPos.y < pastUvPos.y)
                {
                    if(destUvPos.y > 1)
                    {
                        if (Mathf.Abs(nowUvPos.y - pastUvPos.y) >= 2)
                        {
                            pastUvPos.y--;
                        }
                        destUvPos.y--;
                    }else
                    {
                        return;
                    }
                }
            }
            else if (nowUvPos.y == pastUvPos.y && nowUvPos.x != pastUvPos.x)
            {
                if (nowUvPos.x > pastUvPos.x)
                {
                    if(destUvPos.x < 6)
                    {
                        if (Mathf.Abs(nowUvPos.x - pastUvPos.x) >= 2)
                        {
                            pastUvPos.x++;
                        }

                        destUvPos.x++;
                    }
                }
                else if (nowUvPos.x < pastUvPos.x)
                {
                    if(destUvPos.x > 1)
                    {
                        if (Mathf.Abs(nowUvPos.x - pastUvPos.x) >= 2)
                        {
                            pastUvPos.x--;
                        }

                        destUvPos.x--;    
                    }
                }

            }
        }
    }

    //なめらかな動きのやつ
    void PlayerMoveSmooth()
    {
        // A pole or wood on the target cancels the move: target and start collapse onto the
        // current position, so the next frame takes the arrival branch.
        if (ActorDestToGimickCollision(GIMICKTYPE.POLE) || ActorDestToGimickCollision(GIMICKTYPE.WOOD))
        {
            destUvPos = nowUvPos;
            pastUvPos = nowUvPos;
        }
        // A bomb on the target cell, or one overlapping the player, is pushed in the direction of
        // travel, with vertical checked first. The player is then sent back to pastUvPos, so a
        // push never moves the player itself.
        foreach(A_Bomb bomb in bombList) {
            if(ActorToActorDestCollision(bomb) || ActorToActorCollision(bomb)) {
                if(destUvPos.y > nowUvPos.y) PlayerToBombMoving(DIR.UP,    bomb);
                else if(destUvPos.y < nowUvPos.y) PlayerToBombMoving(DIR.DOWN,  bomb);
                else if(destUvPos.x < nowUvPos.x) PlayerToBombMoving(DIR.LEFT,  bomb);
                else if(destUvPos.x > nowUvPos.x) PlayerToBombMoving(DIR.RIGHT, bomb);

                destUvPos = pastUvPos;
                nowUvPos = pastUvPos;
            }
        }


        //現在位置と目標値の割合固定スクロール
        if (nowUvPos.x < destUvPos.x)
        {
            // Each axis moves a fixed 0.5 per frame and is clamped to the target, so a one-cell
            // step takes two frames: x goes 2 → 2.5 → 3.
            accel = 0.5f;
            nowUvPos.x += accel;
            if (nowUvPos.x >= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }
        else if (nowUvPos.x > destUvPos.x)
        {
            accel = 0.5f;
            nowUvPos.x -= accel;
            if (nowUvPos.x <= destUvPos.x)
            {
                nowUvPos.x = destUvPos.x;
            }
        }

        if (nowUvPos.y < destUvPos.y)
        {
            accel = 0.5f;
            nowUvPos.y += accel;
            if (nowUvPos.y >= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
        else if (nowUvPos.y > destUvPos.y)
        {
            accel = 0.5f;
            nowUvPos.y -= accel;
            if (nowUvPos.y <= destUvPos.y)
            {
                nowUvPos.y = destUvPos.y;
            }
        }
    }

    //プレイヤー移動後に起こるある程度の状態チェック
    void PlayerCollisionCheckStatus()
    {
        //溶岩
        if (ActorNowToGimickCollision(GIMICKTYPE.LAVA))
        {
            // The branches are exclusive and ordered lava, sand, plant, OVE, and only a cell with
            // none of them returns the state to NONE; lava kills at once.
            deadStatus = DEADSTATUS.LAVA;
            normalStatus = NORMALSTATUS.DEAD;
            actorRectTraComponent.SetAsLastSibling();
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(37);
        }
        //砂
        else if (ActorDestToGimickCollision(GIMICKTYPE.SAND))
        {
            // Sand is tested on the target rather than the current cell; SAND starts the frame
            // countdown in NormalStatusUpdate.
            normalStatus = NORMALSTATUS.SAND;
        }

        //Item
        else if (ActorNowToGimickCollision(GIMICKTYPE.PLANT))
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(32);
            // The still-active plant on exactly this cell is switched off, so it is consumed once;
            // poison is refilled and the aura plays tinted green.
            gimickList.Find(g => g.GetType() == GIMICKTYPE.PLANT && g.GetNowUvPos() == nowUvPos && g.GetFlg()).SetFlg(false);
            poisonCount = plantHealCount;
            auraImage.color = new Color(0.85f, 1f, 0.85f, 1);
            auraAnimator.Play("AuraEffect", -1, 0.0f);
        }
        else if (ActorNowToGimickCollision(GIMICKTYPE.OVE))
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.HUGE);
            // OVE uses the same consume pattern, and its global flag starts the effect that Update
            // ends after itemLimitCount.
            gimickList.Find(g => g.GetType() == GIMICKTYPE.OVE && g.GetNowUvPos() == nowUvPos && g.GetFlg()).SetFlg(false);
            SystemManagerSingleton.getOveFlg = true;
            auraImage.color = new Color(0.9f, 0.9f, 1f, 1);
            auraAnimator.Play("AuraEffect", -1, 0.0f);
        }
        else
        {
            normalStatus = NORMALSTATUS.NONE;
        }

    }

    //プレイヤーと爆弾が衝突したときの動き
    void PlayerToBombMoving(DIR dir, A_Bomb b)
    {
        // Moves the bomb's target one cell in dir if it stays within 1 to 6; at the edge nothing
        // happens and no sound plays. If another bomb already targets that cell and
        // MoveNowToCollision returns false, the step is undone and the bomb is snapped onto its
        // target and set to WAIT. The push sound plays even when the step is undone.
        switch (dir)
        {
            case DIR.UP:
                if (b.GetDestUvPos().y < 6)
                {
                    b.SetDestUvPos(new Vector2(b.GetDestUvPos().x, b.GetDestUvPos().y + 1));

                    if (BombtoBombCollision(b) && !b.MoveNowToCollision())
                    {
                        b.SetDestUvPos(new Vector2(b.GetDestUvPos().x, b.GetDestUvPos().y - 1));
                        b.SetNowUvPos(b.GetDestUvPos());
                        b.SetMoveStatus(MOVESTATUS.WAIT);
                    }

                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(31);
                }
                break;
            case DIR.DOWN:
                if (b.GetDestUvPos().y > 1)
                {
                    b.SetDestUvPos(new Vector2(b.GetDestUvPos().x, b.GetDestUvPos().y - 1));

                    if (BombtoBombCollision(b) && !b.MoveNowToCollision())
                    {
                        b.SetDestUvPos(new Vector2(b.GetDestUvPos().x, b.GetDestUvPos().y + 1));
                        b.SetNowUvPos(b.GetDestUvPos());
                        b.SetMoveStatus(MOVESTATUS.WAIT);
                    }

                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(31);
                }
                break;
            case DIR.LEFT:
                if (b.GetDestUvPos().x > 1)
                {
                    b.SetDestUvPos(new Vector2(b.GetDestUvPos().x - 1, b.GetDestUvPos().y));

                    if (BombtoBombCollision(b) && !b.MoveNowToCollision())
                    {
                        b.SetDestUvPos(new Vector2(b.GetDestUvPos().x + 1, b.GetDestUvPos().y));
                        b.SetNowUvPos(b.GetDestUvPos());
                        b.SetMoveStatus(MOVESTATUS.WAIT);
                    }

                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(31);
                }
                break;
            case DIR.RIGHT:
                if (b.GetDestUvPos().x < 6)
                {
                    b.SetDestUvPos(new Vector2(b.GetDestUvPos().x + 1, b.GetDestUvPos().y));

                    if (BombtoBombCollision(b) && !b.MoveNowToCollision())
                    {
                        b.SetDestUvPos(new Vector2(b.GetDestUvPos().x - 1, b.GetDestUvPos().y));
                        b.SetNowUvPos(b.GetDestUvPos());
                        b.SetMoveStatus(MOVESTATUS.WAIT);
                    }

                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(31);
                }
                break;
            default:
                break;
        }

    }

    //爆弾どうしが被ってないかのチェック
    //被ってたらTrue
    bool BombtoBombCollision(Actor bomb)
    {
        // Compares target cells, not current positions, against every other bomb; the bomb itself
        // is skipped by reference.
        bool flg = false;
        foreach (Actor test in bombList)
        {
            if (bomb != test && bomb.GetDestUvPos() == test.GetDestUvPos())
            {
                //とりやめる
                flg = true;
            }
        }

        return flg;
    }

    //プレイヤーの状態によって動く更新
    void NormalStatusUpdate()
    {

        //ツル使われたとき
        if (normalStatus == NORMALSTATUS.IVY)
        {
            // The tap hint shows and Ivy loops unless IvyTapped is playing, so a tap animation is
            // not cut short.
            touchAnimation.gameObject.SetActive(true);
            if (!motionAnimator.GetCurrentAnimatorStateInfo(0).IsName("IvyTapped")) {
                motionAnimator.Play("Ivy");
            }
            
            SystemManagerSingleton.ivyCount = ivyCount;
            SystemManagerSingleton.ivyFlg = true;
            // Each touch tap or mouse click uses one charge, and the sound index rises as charges
            // fall: with 3 charges, taps play 18, 19 and 20.
            if ((SystemManagerSingleton.inputManagerComponent.IsTapped() == true && ivyCount > 0) || (Input.GetMouseButtonDown(0) == true && ivyCount > 0))
            {
                motionAnimator.Play("IvyTapped", -1, 0.0f);
                ivyCount--;
                SystemManagerSingleton.ivyCount = ivyCount;
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(20 - ivyCount);
            }
            else if (ivyCount <= 0)
            {
                // Runs on the frame after the last charge is used. Charges are restored and ivyFlg
                // cleared, so the next IVY needs a new move.
                touchAnimation.gameObject.SetActive(false);
                SystemManagerSingleton.ivyFlg = false;
                motionAnimator.Play("DownStay");
                normalStatus = NORMALSTATUS.NONE;
                ivyCount = defaultIvyCount;
                ivyFlg = false;
            }
        }
        //砂
        else if (normalStatus == NORMALSTATUS.SAND)
        {
            sandTimer--;

            // Every move start and the NONE branch refill the timer to 3 * 60, so after the first
            // decrement this is true and the countdown shows at once.
            if (sandTimer < 3 * 60)
            {
                motionAnimator.Play("Sand");
                childtext.transform.SetAsLastSibling();
                // Integer division rounds seconds up: 179 to 120 show 3, 119 to 60 show 2, and 59
                // to 0 show 1.
                childtext.text = ((sandTimer + 60) / 60).ToString();
                childtext.color = new Color(0.8f, 0.7f, 0f, 1);
                countDownFrame.color = new Color(1, 1, 1, 1);
                //沈む
                if (sandTimer < 0)
                {
                    // Reached at -1, the 181st frame spent in SAND.
                    deadStatus = DEADSTATUS.SAND;
                    normalStatus = NORMALSTATUS.DEAD;
                    actorRectTraComponent.SetAsLastSibling();
                }
            }
        }
        else if (normalStatus == NORMALSTATUS.NONE)
        {
            // Back in NONE, the tap hint and countdown are hidden and the sand timer is refilled.
            touchAnimation.gameObject.SetActive(false);
            sandTimer = 3 * 60;
            childtext.color = new Color(0, 0, 0, 0);
            countDownFrame.color = new Color(0, 0, 0, 0);
        }


        //毒沼ステージ
        if (SystemManagerSingleton.stageNo == 5)
        {
            // Runs after the state branches, so on this stage its text and colours override what
            // SAND or NONE set in the same frame.
            poisonCount -= 1 * Time.deltaTime;
            if (poisonCount < 10)
            {
                childtext.transform.SetAsLastSibling();
                // Adding 0.5 before the cast rounds to the nearest second: 9.6 shows 10 and 9.4
                // shows 9.
                childtext.text = ((int)(poisonCount + 0.5f)).ToString();
                childtext.color = new Color(0.7f, 0.4f, 0.9f, 1);
                countDownFrame.color = new Color(1, 1, 1, 1);
                if (poisonCount < 0)
                {
                    deadStatus = DEADSTATUS.POISON;
                    normalStatus = NORMALSTATUS.DEAD;
                    actorRectTraComponent.SetAsLastSibling();
                }
            }
        }
    }

    //チュートリアル用
    public void ForceDown()
    {
        // Completes a one-cell move at once. It sets up what PlayerInput would, runs PlayerMove to
        // set the target, then takes two half-cell steps (0.5 + 0.5 = 1), updating the rectangle
        // after each. It does not wait for STAY, and the landing cell is applied later, when a
        // frame finds nowUvPos equal to destUvPos. In IVY or DEAD, PlayerMove discards the
        // direction and nothing moves.
        dir = DIR.DOWN;
        ivyFlg = true;
        pastUvPos = nowUvPos;
        sandTimer = 3 * 60;

        PlayerMove();
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

    }

    /// <summary>
    /// Same as ForceDown, moving up.
    /// </summary>
    public void ForceUp()
    {
        dir = DIR.UP;
        ivyFlg = true;
        pastUvPos = nowUvPos;
        sandTimer = 3 * 60;

        PlayerMove();
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

    }

    /// <summary>
    /// Same as ForceDown, moving right.
    /// </summary>
    public void ForceRight()
    {
        dir = DIR.RIGHT;
        ivyFlg = true;
        pastUvPos = nowUvPos;
        sandTimer = 3 * 60;

        PlayerMove();
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

    }

    /// <summary>
    /// Same as ForceDown, moving left.
    /// </summary>
    public void ForceLeft()
    {
        dir = DIR.LEFT;
        ivyFlg = true;
        pastUvPos = nowUvPos;
        sandTimer = 3 * 60;

        PlayerMove();
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
        PlayerMoveSmooth();
        actorRectTraComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

    }

    /// <summary>
    /// Teleports by setting all three positions to uv, leaving no move or rollback pending; the
    /// RectTransform follows on the next UpdateNormal while alive.
    /// </summary>
    public void ForceLocate(Vector2 uv)
    {
        nowUvPos = uv;
        pastUvPos = nowUvPos;
        destUvPos = nowUvPos;
    }

    public void ForceSand()
    {
    }

    //ゲームマネージャーから死亡状態を取得
    public DEADSTATUS GetDeadStatus()
    {
        // NONE until one of the death paths sets it.
        return deadStatus;
    }

}
