/*
 * Drives a satan attack that strikes the 3x3 square of tiles around its own x and y. ChargeSetted
 * places the sprite at that centre, makes it visible, enables the animator and records the charge
 * start. UpdateNormal then switches to the attack after chargeDuration and destructs once offset,
 * active time and afterDuration have passed. Tiles are hit only inside the active window, no
 * warning tiles are produced, and charge and flash tiles are transparent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SatanAttackPos : AttackPos
{
    new public void Awake()
    {
    }

    public void Start()
    {
        rect.localScale = new Vector3(0, 0, 0);
        _parent = transform.parent.GetComponent<RectTransform>();
        SetStatus(ATTACKSTATUS.CHARGE);
    }

    /// <summary>
    /// Overrides the base per-frame update rather than hiding Update, and runs the base logic first
    /// so the timer advances before the phase checks.
    /// </summary>
    public override void UpdateNormal()
    {
        base.UpdateNormal();
        if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE)
        {
            SetStatus(ATTACKSTATUS.ATTACK);
            attackStartFrame = timer;
        }
        else if (timer - attackStartFrame > attackDuration + attackOffset + afterDuration && status == ATTACKSTATUS.ATTACK)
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
        // Charge tiles are fully transparent because alpha is 0.
        Color c = new Color(0, 1, 0, 0);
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
    public override List<Vector2> GetWarningPos()
    {
        return new List<Vector2>();
    }
    public override List<Vector2> GetAttackPos()
    {
        List<Vector2> list = new List<Vector2>();
        bool isAttack = status == ATTACKSTATUS.ATTACK;
        // The damage window runs strictly between attackOffset and attackOffset + attackDuration
        // after the attack starts.
        if (isAttack && timer - attackStartFrame > attackOffset && timer - attackStartFrame < attackDuration + attackOffset)
        {
            list = CalcAttackPos();
        }
        return list;
    }
    public override List<Vector2> CalcAttackPos()
    {
        List<Vector2> list = new List<Vector2>();
        // The start is cast to int but the bound is not, so x=3, y=4 gives nine tiles (columns 2
        // to 4, rows 3 to 5). A fractional x such as 3.5 still gives columns 2, 3 and 4.
        for(int i = (int)x-1; i <= x+1; i++)
        {
            for (int j = (int)y - 1; j <= y + 1; j++)
            {
                list.Add(new Vector2(i, j));
            }
        }
        return list;

    }
    public override void ChargeEffectDraw()
    {
        // The charge and flash phases play the same clip.
        anim.Play(Animator.StringToHash("SatanChargeEffect"));
    }
    public override void FlashEffectDraw()
    {
        anim.Play(Animator.StringToHash("SatanChargeEffect"));
    }
    public override void AttackEffectDraw()
    {
        anim.Play(Animator.StringToHash("SatanAttackEffect"));
    }
    public override void ChargeSetted()
    {
        base.ChargeSetted();
        // The sprite sits at the attack centre and becomes visible as soon as the charge begins.
        rect.anchoredPosition3D = ConvertPosition(new Vector2(x, y));
        rect.localScale = new Vector3(1, 1, 1);
        anim.enabled = true;
        chargeStartFrame = timer;
    }
    public override void FlashSetted()
    {
    }
    public override void AttackSetted()
    {
        base.AttackSetted();
        anim.enabled = true;
    }

    public override ACTORTYPE GetEnemyType()
    {
        return ACTORTYPE.SATAN;
    }
}
