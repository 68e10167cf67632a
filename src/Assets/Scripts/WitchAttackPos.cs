/*
 * Drives a witch fireball that crosses one full row or column, uv, and damages the tiles near its
 * current position. During the charge the warning lights all six tiles of that line in travel
 * order. When the attack starts, AttackSetted puts the fireball on the entry edge (0.5 or 6.5) and
 * rotates it toward dir. Each AttackEffectDraw then moves it so that it crosses six tiles in
 * attackDuration. CalcAttackPos tests tile centres against probe points offset from the sprite,
 * and the fireball destructs early when its forward probe reaches a pole on its line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WitchAttackPos : AttackPos
{
    #region ファイアーボール
    /// <summary>ファイアーボールのスピード</summary>
    float fireSpeed;
    /// <summary>ファイアーボールの座標 </summary>
    float fireUV;
    /// <summary>ファイアーボールの前方の攻撃判定の長さ</summary>
    public float forwardAttackLength = 60;
    /// <summary>ファイアーボールの後方の攻撃判定の長さ</summary>
    public float backwardAttackLength = -60;
    #endregion

    new public void Awake()
    {
    }

    public void Start()
    {
        // fireSpeed is timer units per tile; e.g. attackDuration 60 gives 10, so the ball advances
        // 0.1 tile per timer unit. It is computed once here, so later changes to attackDuration do
        // not affect it.
        fireSpeed = attackDuration / 6;
        rect.localScale = new Vector3(0, 0, 0);
        _parent = transform.parent.GetComponent<RectTransform>();
        SetStatus(ATTACKSTATUS.CHARGE);
    }

    public override void UpdateNormal()
    {
        base.UpdateNormal();
        if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE)
        {
            SetStatus(ATTACKSTATUS.ATTACK);
            attackStartFrame = timer;
        }
        else if (timer - attackStartFrame > attackDuration + attackOffset && status == ATTACKSTATUS.ATTACK)
        {
            Destruct();
        }
    }
    public override Color GetInworkTileColor()
    {
        Color c = new Color(0, 0, 0, 0);
        return c;
    }
    public override Color GetChargeTileColor()
    {
        float now = timer - chargeStartFrame;
        float t = now / chargeDuration;
        // Alpha fades from 0.6 to 0 over the charge; e.g. halfway through gives 0.3.
        Color c = new Color(DefaultColor.r,DefaultColor.g, DefaultColor.b, 0.6f - 0.6f * t);
        return c;
    }
    public override Color GetFlashTileColor()
    {
        return new Color(0, 0, 0, 0);
    }
    public override Color GetAttackTileColor()
    {
        return new Color(1.0f, 0, 0, 0.5f);
    }
    public override List<Vector2> GetAttackPos()
    {
        List<Vector2> list = new List<Vector2>();
        // In tutorial stage 7 the fireball reports no damage tiles, but it still warns and moves.
        if (SystemManagerSingleton.isTutorial && SystemManagerSingleton.stageNo == 7)
        {
            return list;
        }
        bool isAttack = status == ATTACKSTATUS.ATTACK;
        // The window has only a lower bound and ends when UpdateNormal destructs the object.
        if (isAttack && timer - attackStartFrame > attackOffset)
        {
            list = CalcAttackPos();
        }
        return list;
    }
    public override List<Vector2> GetWarningPos()
    {
        List<Vector2> list = new List<Vector2>();
        bool isAttack = status == ATTACKSTATUS.ATTACK;
        if(isAttack)
        {
            return list;
        }
        // DOWN and LEFT list the tiles from 6 down to 1, UP and RIGHT from 1 up to 6, matching the
        // direction of travel.
        switch (dir)
        {
            case DIR.DOWN:
                for(int i = 6; i > 0; i--)
                {
                    list.Add(new Vector2(uv, i));
                }
                break;
            case DIR.UP:
                for (int i = 1; i < 7; i++)
                {
                    list.Add(new Vector2(uv, i));
                }
                break;
            case DIR.RIGHT:
                for (int i = 1; i < 7; i++)
                {
                    list.Add(new Vector2(i, uv));
                }
                break;
            case DIR.LEFT:
                for (int i = 6; i > 0; i--)
                {
                    list.Add(new Vector2(i, uv));
                }
                break;
        }
        return list;
    }
    /// <summary>
    /// A tile is hit when either probe lies within half a block of its converted centre; the
    /// horizontal directions widen that tolerance by 5 units. With the default lengths 60 and -60,
    /// both probes land on the same offset; e.g. for DOWN, y-60 and y+(-60).
    /// </summary>
    public override List<Vector2> CalcAttackPos()
    {
        List<Vector2> list = new List<Vector2>();
        switch (dir)
        {
            case DIR.DOWN:
                for (int i = 6; i > 0; i--)
                {
                    if (isInTheBox(rect.anchoredPosition.y - forwardAttackLength, ConvertPosition(new Vector2(uv, i)).y, BLOCKSIZE / 2)
                        || isInTheBox(rect.anchoredPosition.y + backwardAttackLength, ConvertPosition(new Vector2(uv, i)).y, BLOCKSIZE / 2))
                    {
                        list.Add(new Vector2(uv, i));
                    }
                }
                break;
            case DIR.UP:
                for (int i = 1; i < 7; i++)
                {
                    if (isInTheBox(rect.anchoredPosition.y + forwardAttackLength, ConvertPosition(new Vector2(uv, i)).y, BLOCKSIZE / 2)
                        || isInTheBox(rect.anchoredPosition.y - backwardAttackLength, ConvertPosition(new Vector2(uv, i)).y, BLOCKSIZE / 2))
                    {

                        list.Add(new Vector2(uv, i));
                    }
                }
                break;
            case DIR.RIGHT:
                for (int i = 1; i < 7; i++)
                {
                    if (isInTheBox(rect.anchoredPosition.x + forwardAttackLength, ConvertPosition(new Vector2(i, uv)).x, BLOCKSIZE / 2 + 5)
                        || isInTheBox(rect.anchoredPosition.x - backwardAttackLength, ConvertPosition(new Vector2(i, uv)).x, BLOCKSIZE / 2 + 5))
                    {
                        list.Add(new Vector2(i, uv));
                    }
                }
                break;
            case DIR.LEFT:
                for (int i = 6; i > 0; i--)
                {
                    if (isInTheBox(rect.anchoredPosition.x - forwardAttackLength, ConvertPosition(new Vector2(i, uv)).x, BLOCKSIZE / 2 + 5)
                        || isInTheBox(rect.anchoredPosition.x + backwardAttackLength, ConvertPosition(new Vector2(i, uv)).x, BLOCKSIZE / 2 + 5))
                    {
                        list.Add(new Vector2(i, uv));
                    }
                }
                break;
        }
        return list;
    }
    public override void ChargeEffectDraw()
    {
    }
    public override void FlashEffectDraw()
    {
    }
    public override void AttackEffectDraw()
    {
        anim.Play(Animator.StringToHash("WitchAttackEffect"));
        switch (dir)
        {
            case DIR.UP:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, fireUV));
                // The sprite is positioned from the previous fireUV before fireUV is advanced, so
                // it draws one update behind. fireUV = 0.5 + elapsed/fireSpeed; e.g. fireSpeed 10
                // with 30 elapsed gives 3.5, and 60 elapsed gives 6.5. DOWN and LEFT mirror this
                // from 6.5.
                fireUV = 0.5f + 1 / fireSpeed * (timer - attackStartFrame);
                break;
            case DIR.DOWN:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, fireUV));
                fireUV = 6.5f - 1 / fireSpeed * (timer - attackStartFrame);
                break;
            case DIR.LEFT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(fireUV, uv));
                fireUV = 6.5f - 1 / fireSpeed * (timer - attackStartFrame);
                break;
            case DIR.RIGHT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(fireUV, uv));
                fireUV = 0.5f + 1 / fireSpeed * (timer - attackStartFrame);
                break;
        }
        // A pole ahead on the fireball's line ends the attack at once.
        if(checkCollisionPole())
        {
            Destruct();
        }
    }
    /// <summary>
    /// Only records the charge start, and the sprite stays at zero scale until AttackSetted.
    /// </summary>
    public override void ChargeSetted()
    {
        chargeStartFrame = timer;
    }
    public override void FlashSetted()
    {
    }
    /// <summary>
    /// Places the ball on the edge it enters from and turns it toward dir. Rotate is relative, so
    /// this relies on running once from the initial rotation.
    /// </summary>
    public override void AttackSetted()
    {
        base.AttackSetted();
        switch (dir)
        {
            case DIR.DOWN:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, 6.5f));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 90);
                fireUV = 6.5f;
                break;
            case DIR.UP:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, 0.5f));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 270);
                fireUV = 0.5f;
                break;
            case DIR.RIGHT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(0.5f, uv));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 180);
                fireUV = 0.5f;
                break;
            case DIR.LEFT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(6.5f, uv));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 0);
                fireUV = 6.5f;
                break;
        }
    }

    /// <summary>
    /// Clamp returns checker unchanged only when it lies within [boxCenter-width, boxCenter+width],
    /// so the equality is an inclusive range test; e.g. centre 100 and width 50 accept 50 through
    /// 150.
    /// </summary>
    bool isInTheBox(float checker, float boxCenter, float width)
    {
        bool isEnter = false;
        if (Mathf.Clamp(checker, boxCenter - width, boxCenter + width) == checker)
        {
            isEnter = true;
        }
        return isEnter;
    }

    /// <summary>
    /// The ternary binds after &amp;&amp;, so each test reads as (forward probe in range and
    /// gimmick on line uv) ? is POLE : false. isEnter is overwritten for each gimmick, and breaking
    /// on the first hit keeps it from being reset. Only the forward probe is checked, and the line
    /// match compares float coordinates exactly.
    /// </summary>
    bool checkCollisionPole()
    {
        bool isEnter = false;
        foreach (GimickBase g in gimickList)
        {
            switch (dir)
            {
                case DIR.DOWN:
                    isEnter = isInTheBox(rect.anchoredPosition.y - forwardAttackLength, ConvertPosition(g.GetNowUvPos()).y, BLOCKSIZE / 2)
                        && g.GetNowUvPos().x == uv ? g.GetType() == GIMICKTYPE.POLE : false;
                    break;
                case DIR.UP:
                    isEnter = isInTheBox(rect.anchoredPosition.y + forwardAttackLength, ConvertPosition(g.GetNowUvPos()).y, BLOCKSIZE / 2)
                        && g.GetNowUvPos().x == uv ? g.GetType() == GIMICKTYPE.POLE : false;
                    break;
                case DIR.RIGHT:
                    isEnter = isInTheBox(rect.anchoredPosition.x + forwardAttackLength, ConvertPosition(g.GetNowUvPos()).x, BLOCKSIZE / 2 + 5)
                        && g.GetNowUvPos().y == uv ? g.GetType() == GIMICKTYPE.POLE : false;
                    break;
                case DIR.LEFT:
                    isEnter = isInTheBox(rect.anchoredPosition.x - forwardAttackLength, ConvertPosition(g.GetNowUvPos()).x, BLOCKSIZE / 2 + 5)
                        && g.GetNowUvPos().y == uv ? g.GetType() == GIMICKTYPE.POLE : false;
                    break;
            }
            if (isEnter)
            {
                break;
            }
        }
        return isEnter;
    }
    public override ACTORTYPE GetEnemyType()
    {
        return ACTORTYPE.WITCH;
    }

    /// <summary>
    /// Returns the fireball's travel direction.
    /// </summary>
    public override DIR GetAttackDir()
    {
        return dir;
    }
}
