/*
 * Drives a sage attack that strikes a 2x2 block of tiles chosen from the player's position when
 * the charge starts. ChargeSetted reads playerUV, so SetPlayerUV has to have run by then. It snaps
 * that position to a block centre, places and shows the sprite there, and starts the charge clock.
 * ChargeEffectDraw spins the sprite one full turn over the charge, and Update switches to the
 * attack after chargeDuration and destructs once offset, duration and afterDuration have passed.
 * No warning tiles are ever produced, and attack tiles exist only inside the active window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SageAttackPos : AttackPos
{
    /// <summary>
    /// Last player tile passed to SetPlayerUV; it is read only when the charge starts.
    /// </summary>
    Vector2 playerUV;
    /// <summary>
    /// Centre of the 2x2 target block, always on a half-tile value such as 1.5, 3.5 or 5.5.
    /// </summary>
    Vector2 attackUV;

    new public void Awake()
    {
        anim.enabled = false;
    }
    public void Start()
    {
        rect.localScale = new Vector3(0, 0, 0);
        _parent = transform.parent.GetComponent<RectTransform>();
        SetStatus(ATTACKSTATUS.CHARGE);
    }
    public void Update()
    {
        base.Update();
        if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE)
        {
            SetStatus(ATTACKSTATUS.ATTACK);
            attackStartFrame = timer;
        }
        else if (timer - attackStartFrame > attackDuration + attackOffset + afterDuration && status == ATTACKSTATUS.ATTACK)
        {
            Destruct();
        }
        #region 
        // Outside the tutorial the sprite is moved to sibling index 36 every frame, which fixes
        // its draw order among the parent's children. The tutorial leaves the order alone.
        if (SystemManagerSingleton.isTutorial)
        {
            return;
        }
        rect.SetSiblingIndex(36);
        #endregion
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
        // Charge tiles keep the default RGB but are fully transparent.
        Color c = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, 0);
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
        bool isAttack = status == ATTACKSTATUS.ATTACK;
        if (isAttack && timer - attackStartFrame > attackOffset && timer - attackStartFrame < attackDuration + attackOffset)
        {
            list = CalcAttackPos();
        }
        return list;
    }
    public override List<Vector2> GetWarningPos()
    {
        return new List<Vector2>();
    }
    public override List<Vector2> CalcAttackPos()
    {
        int i = isReverse ? -1 : 1;
        // Floor and Ceil of a .5 centre give the four tiles around it; e.g. attackUV (1.5, 3.5)
        // yields (1,3),(2,3),(1,4),(2,4).
        List<Vector2> list = new List<Vector2>()
        {
            new Vector2(Mathf.Floor(attackUV.x), Mathf.Floor(attackUV.y)),
            new Vector2(Mathf.Ceil(attackUV.x), Mathf.Floor(attackUV.y)),
            new Vector2(Mathf.Floor(attackUV.x), Mathf.Ceil(attackUV.y)),
            new Vector2(Mathf.Ceil(attackUV.x), Mathf.Ceil(attackUV.y)),
        };

        return list;
    }
    public override void ChargeEffectDraw()
    {
        float now = timer - chargeStartFrame;
        float t = now / chargeDuration;
        // The spin tracks charge progress, from 0 degrees at the start to 360 at chargeDuration.
        image.rectTransform.eulerAngles = new Vector3(0, 0, 360 * t);
    }
    public override void FlashEffectDraw()
    {
    }
    public override void AttackEffectDraw()
    {
        anim.Play(Animator.StringToHash("SageAttackEffect"));
    }
    public override void ChargeSetted()
    {
        base.ChargeSetted();
        chargeStartFrame = timer;

        // Each axis snaps to the tile pairs (1,2), (3,4) and (5,6). For example, x=3 gives
        // floor(4/2)*2-0.5 = 3.5, x=2 gives floor(3/2)*2-0.5 = 1.5, and x=6 gives 5.5.
        attackUV.x = Mathf.Floor((playerUV.x + 1) / 2) * 2 - 0.5f;
        attackUV.y = Mathf.Floor((playerUV.y + 1) / 2) * 2 - 0.5f;
        rect.anchoredPosition3D = ConvertPosition(new Vector2(attackUV.x, attackUV.y));
        rect.localScale = new Vector3(1, 1, 1);
    }
    public override void FlashSetted()
    {
    }
    public override void AttackSetted()
    {
        base.AttackSetted();
        // Clears the charge spin so the attack animation plays upright.
        image.rectTransform.eulerAngles = new Vector3(0, 0, 0);
        anim.enabled = true;
    }
    /// <summary>
    /// Returns the index of the first list tile a POLE gimmick occupies, comparing int-truncated
    /// coordinates, or 6 when none does.
    /// </summary>
    int checkCollisionPole(List<Vector2> list)
    {
        int stopper = 6;
        for (int i = 0; i < list.Count; i++)
        {
            foreach (GimickBase g in gimickList)
            {
                if (g.GetType() == GIMICKTYPE.POLE)
                {
                    if ((int)list[i].x == g.GetNowUvPos().x)
                    {
                        if ((int)list[i].y == g.GetNowUvPos().y)
                        {
                            stopper = i;
                        }
                    }
                }
            }
            if (stopper < 6)
            {
                break;
            }
        }
        return stopper;
    }

    public override void SetPlayerUV(Vector2 playerUV)
    {
        this.playerUV = playerUV;
    }

    public override ACTORTYPE GetEnemyType()
    {
        return ACTORTYPE.SAGE;
    }
}
