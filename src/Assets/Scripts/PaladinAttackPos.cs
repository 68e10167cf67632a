/*
 * Drives one paladin attack marker through a charge phase and then an attack phase, after which it
 * destroys itself. Each Update advances the base timer and recomputes attackDuration, which is
 * five times longer in the tutorial. It switches to the attack once chargeDuration has passed
 * since ChargeSetted stamped chargeStartFrame. The struck tiles are a six-tile zigzag along dir,
 * mirrored by isReverse and cut short at the first pole gimmick. The warning shows that path
 * before the attack, attack tiles exist only inside the active window, and GetCutPos reports the
 * pole tile once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaladinAttackPos : AttackPos
{
    /// <summary>
    /// Number of path tiles kept before the first pole, or 6 when none blocks. CalcAttackPos and
    /// GetCutPos both overwrite it on every call.
    /// </summary>
    int stopper;
    /// <summary>柱による切断位置を通知済みかどうか</summary>
    bool isCut;
    /// <summary>
    /// Stores attackDuration as set before Awake, so Update can rescale from it each frame without
    /// compounding the tutorial multiplier.
    /// </summary>
    float baseAttackDuration = 0;
    new public void Awake()
    {
        // The animator stays off until AttackSetted turns it on, so nothing plays during the
        // charge.
        anim.enabled = false;
        baseAttackDuration = attackDuration;
    }
    public void Start()
    {
        // Zero scale keeps the sprite invisible through the charge; AttackSetted gives it a
        // visible scale.
        rect.localScale = new Vector3(0, 0, 0);
        _parent = transform.parent.GetComponent<RectTransform>();
        SetStatus(ATTACKSTATUS.CHARGE);
    }
    public void Update()
    {
        base.Update();
        // Reassigned from the stored base every frame, so switching tutorial mode takes effect at
        // once; e.g. a base of 30 becomes 150 in the tutorial.
        if(SystemManagerSingleton.isTutorial)
        {
            attackDuration = baseAttackDuration * 5;
        }
        else
        {
            attackDuration = baseAttackDuration;
        }
        // attackStartFrame is stamped at the switch, and every later attack window is measured
        // from it.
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
        // Alpha fades linearly from 1 at the start of the charge to 0 at chargeDuration; e.g.
        // halfway through the charge gives 0.5.
        Color c = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, 1 - 1 * t);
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
        // Tiles damage only while elapsed attack time is strictly between attackOffset and
        // attackOffset + attackDuration; at any other time the list is empty.
        if (isAttack && timer - attackStartFrame > attackOffset && timer - attackStartFrame < attackDuration + attackOffset)
        {
            list = CalcAttackPos();
        }
        return list;
    }
    public override List<Vector2> GetWarningPos()
    {
        bool isAttack = status == ATTACKSTATUS.ATTACK;
        // Once the attack begins the warning is cleared; before that it shows the full
        // pole-truncated path.
        if (isAttack)
        {
            return new List<Vector2>();
        }
        return CalcAttackPos();
    }
    public override List<Vector2> CalcAttackPos()
    {
        // i is +1 or -1 and decides which side of column or row uv the path starts on.
        int i = isReverse ? -1 : 1;
        List<Vector2> list = new List<Vector2>();
        switch (dir)
        {
            // Example for DOWN with uv=3 and i=1: (4,6),(4,5),(3,4),(2,3),(2,2),(2,1). That is two
            // tiles on one side, one in line uv and three on the other side.
            case DIR.DOWN:
                list.Add(new Vector2(uv + i, 6));
                list.Add(new Vector2(uv + i, 5));
                list.Add(new Vector2(uv + 0, 4));
                list.Add(new Vector2(uv - i, 3));
                list.Add(new Vector2(uv - i, 2));
                list.Add(new Vector2(uv - i, 1));
                break;
            case DIR.UP:
                list.Add(new Vector2(uv - i, 1));
                list.Add(new Vector2(uv - i, 2));
                list.Add(new Vector2(uv + 0, 3));
                list.Add(new Vector2(uv + i, 4));
                list.Add(new Vector2(uv + i, 5));
                list.Add(new Vector2(uv + i, 6));
                break;
            case DIR.RIGHT:
                list.Add(new Vector2(1, uv - i));
                list.Add(new Vector2(2, uv - i));
                list.Add(new Vector2(3, uv + 0));
                list.Add(new Vector2(4, uv + i));
                list.Add(new Vector2(5, uv + i));
                list.Add(new Vector2(6, uv + i));
                break;
            case DIR.LEFT:
                list.Add(new Vector2(6, uv + i));
                list.Add(new Vector2(5, uv + i));
                list.Add(new Vector2(4, uv + 0));
                list.Add(new Vector2(3, uv - i));
                list.Add(new Vector2(2, uv - i));
                list.Add(new Vector2(1, uv - i));
                break;
        }
        stopper = checkCollisionPole(list);
        // Keeps only the tiles before the pole and drops the pole tile itself. With stopper 6 all
        // six tiles stay; with 0 none do.
        list = list.GetRange(0, stopper);
        return list;
    }
    public override void ChargeEffectDraw()
    {
    }
    public override void FlashEffectDraw()
    {
        // Both the flash and the attack redraw the fill so it matches the current truncated path.
        anim.Play(Animator.StringToHash("ParadinChargeEffect"));
        cutEffectAnim();
    }
    public override void AttackEffectDraw()
    {
        anim.Play(Animator.StringToHash("ParadinAttackEffect"));
        cutEffectAnim();
    }
    public override void ChargeSetted()
    {
        base.ChargeSetted();
        chargeStartFrame = timer;
    }
    public override void FlashSetted()
    {
    }
    /// <summary>
    /// Centres the sprite on the middle of the path (2.5 or 4.5 along the travel axis) and turns it
    /// toward dir. The i in the scale mirrors it to match isReverse. Rotate is relative to the
    /// current rotation, so this depends on running once from the initial rotation.
    /// </summary>
    public override void AttackSetted()
    {
        base.AttackSetted();
        int i = isReverse ? -1 : 1;
        switch (dir)
        {
            case DIR.DOWN:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, 2.5f));
                rect.localScale = new Vector3(1, i, 1);
                rect.Rotate(0, 0, 90);
                break;
            case DIR.UP:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, 4.5f));
                rect.localScale = new Vector3(1, i, 1);
                rect.Rotate(0, 0, 270);
                break;
            case DIR.RIGHT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(4.5f, uv));
                rect.localScale = new Vector3(1, -i, 1);
                rect.Rotate(0, 0, 180);
                break;
            case DIR.LEFT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(2.5f, uv));
                rect.localScale = new Vector3(1, -i, 1);
                rect.Rotate(0, 0, 0);
                break;
        }
        anim.enabled = true;
    }
    /// <summary>
    /// Returns the index of the first list tile that a POLE gimmick occupies, or 6 if there is
    /// none. Tile coordinates are truncated to int before they are compared. The break after each
    /// tile keeps the earliest index; e.g. a pole at list[2] returns 2 even if a later tile also
    /// has one.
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

    /// <summary>
    /// Maps the number of unblocked tiles to the image fill, from 0.2 for none up to 1 for all six.
    /// The steps are uneven (0.3, 0.4, 0.55, 0.65, 0.7). Calling CalcAttackPos here also rewrites
    /// stopper.
    /// </summary>
    void cutEffectAnim()
    {
        switch(CalcAttackPos().Count)
        {
            case 0:
                image.fillAmount = 0.2f;
                break;
            case 1:
                image.fillAmount = 0.3f;
                break;
            case 2:
                image.fillAmount = 0.4f;
                break;
            case 3:
                image.fillAmount = 0.55f;
                break;
            case 4:
                image.fillAmount = 0.65f;
                break;
            case 5:
                image.fillAmount = 0.7f;
                break;
            case 6:
                image.fillAmount = 1;
                break;
        }
    }

    public override ACTORTYPE GetEnemyType()
    {
        return ACTORTYPE.PALADIN;
    }

    /// <summary>
    /// Rebuilds the full, untruncated path so that attackPosList[stopper] is the pole tile itself,
    /// unlike CalcAttackPos, which excludes it.
    /// </summary>
    public override List<Vector3> GetCutPos()
    {
        List<Vector2> attackPosList = new List<Vector2>();

        int i = isReverse ? -1 : 1;
        switch (dir)
        {
            case DIR.DOWN:
                attackPosList.Add(new Vector2(uv + i, 6));
                attackPosList.Add(new Vector2(uv + i, 5));
                attackPosList.Add(new Vector2(uv + 0, 4));
                attackPosList.Add(new Vector2(uv - i, 3));
                attackPosList.Add(new Vector2(uv - i, 2));
                attackPosList.Add(new Vector2(uv - i, 1));
                break;
            case DIR.UP:
                attackPosList.Add(new Vector2(uv - i, 1));
                attackPosList.Add(new Vector2(uv - i, 2));
                attackPosList.Add(new Vector2(uv + 0, 3));
                attackPosList.Add(new Vector2(uv + i, 4));
                attackPosList.Add(new Vector2(uv + i, 5));
                attackPosList.Add(new Vector2(uv + i, 6));
                break;
            case DIR.RIGHT:
                attackPosList.Add(new Vector2(1, uv - i));
                attackPosList.Add(new Vector2(2, uv - i));
                attackPosList.Add(new Vector2(3, uv + 0));
                attackPosList.Add(new Vector2(4, uv + i));
                attackPosList.Add(new Vector2(5, uv + i));
                attackPosList.Add(new Vector2(6, uv + i));
                break;
            case DIR.LEFT:
                attackPosList.Add(new Vector2(6, uv + i));
                attackPosList.Add(new Vector2(5, uv + i));
                attackPosList.Add(new Vector2(4, uv + 0));
                attackPosList.Add(new Vector2(3, uv - i));
                attackPosList.Add(new Vector2(2, uv - i));
                attackPosList.Add(new Vector2(1, uv - i));
                break;

        }
        stopper = checkCollisionPole(attackPosList);

        List<Vector3> cutPosList = new List<Vector3>();
        // stopper below Count means a pole was found. isCut limits the report to the first call
        // during the attack, and every later call returns an empty list.
        if (stopper < attackPosList.Count && status == ATTACKSTATUS.ATTACK && isCut == false)
        {
            cutPosList.Add(new Vector3(attackPosList[stopper].x, attackPosList[stopper].y, 6));
            isCut = true;
        }

        return cutPosList;
    }
}
