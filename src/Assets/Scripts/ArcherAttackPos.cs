/*
 * Runs an archer's straight-line attack across six tiles of one row or column: it charges, then
 * attacks, then destroys itself. Update drives the CHARGE to ATTACK to Destruct sequence from the
 * shared timer. CalcAttackPos builds the tiles along dir at index uv and trims them at the first
 * POLE gimmick. That one trimmed list feeds the warning tiles, the damage tiles and the fill of
 * the effect image. GetCutPos reports the blocking pole tile, and isCut makes it do so at most
 * once.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using FullInspector;

public class ArcherAttackPos : AttackPos {
    int stopper;
    bool isCut;
    public void Awake()
    {
        // The animator stays off until AttackSetted enables it, so no effect plays while charging.
        anim.enabled = false;
        // The unscaled duration is kept so the tutorial multiplier in Update is applied to the
        // base each frame rather than compounding.
        baseAttackDuration=attackDuration;

    }
    public void Start () {
        // Zero scale hides the graphic until AttackSetted sets it to 1.
        rect.localScale = new Vector3(0, 0, 0);
        _parent = this.transform.parent.GetComponent<RectTransform>();
        SetStatus(ATTACKSTATUS.CHARGE);
    }
    float baseAttackDuration;
    // Update is called once per frame
    public void Update () {
        base.Update();
        if (SystemManagerSingleton.isTutorial==true)
        {
            // Recomputed each frame from the base, so a base of 0.5 becomes 2.5 in a tutorial and
            // returns to 0.5 outside it.
            attackDuration = baseAttackDuration * 5;
        }
        else
        {
            attackDuration = baseAttackDuration;
        }
        if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE) {
            SetStatus(ATTACKSTATUS.ATTACK);
            attackStartFrame = timer;
        }else if (timer - attackStartFrame > attackDuration + attackOffset + afterDuration && status == ATTACKSTATUS.ATTACK) {
            Destruct();
        }
	}
    public override Color GetInworkTileColor()
    {
        return new Color(0, 0, 0, 0);
    }
    public override Color GetChargeTileColor()
    {
        float t = timer - chargeStartFrame;
        float rate = t / chargeDuration;
        // Alpha fades linearly from 0.6 to 0 over the charge; halfway through, rate is 0.5 and
        // alpha is 0.3.
        Color ret = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, 0.6f * (1 - rate));
        return ret;
    }
    public override Color GetFlashTileColor()
    {
        return new Color(0, 0, 0, 0);
    }
    public override Color GetAttackTileColor()
    {
        return new Color(1, 0, 0, 0.5f);
    }
    public override List<Vector2> GetAttackPos()
    {
        List<Vector2> ret = new List<Vector2>();
        // In tutorial stage 7 no damage tiles are returned, though warnings still come from
        // GetWarningPos.
        if (SystemManagerSingleton.isTutorial == true && SystemManagerSingleton.stageNo == 7)
        {
            return ret;
        }
        // Damage applies only strictly between attackOffset and attackDuration + attackOffset
        // after the attack starts.
        if (status == ATTACKSTATUS.ATTACK && timer - attackStartFrame > attackOffset && timer - attackStartFrame < attackDuration + attackOffset) {
            ret = CalcAttackPos();
        }
        return ret;
    }
    public override List<Vector2> GetWarningPos()
    {
        // Warnings are shown only before the attack; once attacking, the damage tiles take over.
        if (status == ATTACKSTATUS.ATTACK) {
            return new List<Vector2>();
        }
        return CalcAttackPos();
    }
    public override List<Vector2> CalcAttackPos()
    {
        List<Vector2> ret = new List<Vector2>();
        switch (dir)
        {
            case DIR.DOWN:
                // List order is the order checkCollisionPole scans, so the first pole found in
                // this order cuts the line.
                for (int i = 6; i > 0; i--)
                {
                    ret.Add(new Vector2(uv, i));
                }
                break;
            case DIR.UP:
                for (int i = 1; i < 7; i++)
                {
                    ret.Add(new Vector2(uv, i));
                }
                break;
            case DIR.RIGHT:
                for (int i = 1; i < 7; i++)
                {
                    ret.Add(new Vector2(i, uv));
                }
                break;
            case DIR.LEFT:
                for (int i = 6; i > 0; i--)
                {
                    ret.Add(new Vector2(i, uv));
                }
                break;
        }
        stopper = checkCollisionPole(ret);
        // Keeps only the tiles before the pole, excluding it: a pole at index 2 leaves 2 tiles,
        // and no pole leaves all 6.
        return ret.GetRange(0, stopper);
    }
    public override void ChargeEffectDraw()
    {

    }
    public override void FlashEffectDraw()
    {

    }
    public override void AttackEffectDraw()
    {
        anim.Play(Animator.StringToHash("ArcherAttackEffect"));
        cutEffectAnim();
    }
    public override void ChargeSetted()
    {
        chargeStartFrame = timer;
    }
    public override void FlashSetted()
    {

    }
    public override void AttackSetted()
    {
        base.AttackSetted();

        switch (dir)
        {
            case DIR.DOWN:
                // Each direction places the arrow one tile outside the 1 to 6 range of its axis
                // and rotates it to face along the line.
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, -1));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 90);
                break;
            case DIR.UP:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(uv, 8));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 270);
                break;
            case DIR.RIGHT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(7, uv));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 180);
                break;
            case DIR.LEFT:
                rect.anchoredPosition3D = ConvertPosition(new Vector2(0, uv));
                rect.localScale = new Vector3(1, 1, 1);
                rect.Rotate(0, 0, 0);
                break;
        }
        rect.localScale = new Vector3(1, 1, 1);
        anim.enabled = true;
    }
    int checkCollisionPole(List<Vector2> list)
    {
        // 6 is the result when no pole lies on any tile.
        int stopper = 6;
        for (int i = 0; i < list.Count; i++)
        {
            foreach (GimickBase gim in gimickList)
            {
                if (gim.GetType() == GIMICKTYPE.POLE)
                {
                    if ((int)list[i].x == gim.GetNowUvPos().x)
                    {
                        if ((int)list[i].y == gim.GetNowUvPos().y)
                        {
                            stopper = i;
                        }
                    }
                }
            }
            // Stops at the first index holding a pole, so later poles are ignored.
            if (stopper < 6)
            {
                break;
            }
        }
        return stopper;
    }
    void cutEffectAnim()
    {
        // The image fill reflects how far the arrow reaches; 3 tiles gives 0.5, and a full 6 gives
        // 1.
        switch (CalcAttackPos().Count)
        {
            case 0:
                image.fillAmount = 0;
                break;
            case 1:
                image.fillAmount = 0.125f;
                break;
            case 2:
                image.fillAmount = 0.4f;
                break;
            case 3:
                image.fillAmount = 0.5f;
                break;
            case 4:
                image.fillAmount = 0.6f;
                break;
            case 5:
                image.fillAmount = 0.7f;
                break;
            case 6:
                image.fillAmount = 1;
                break;
        }
        // For a shortened line, the image is hidden once the animation passes 17% of its
        // normalized time.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.17 && CalcAttackPos().Count < 6)
        {
            image.fillAmount = 0;
        }
    }
    public override List<Vector3> GetCutPos()
    {
        List<Vector2> list = new List<Vector2>();
        switch (dir)
        {
            case DIR.DOWN:
                for (int i = 6; i > 0; i--)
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
        stopper = checkCollisionPole(list);
        List<Vector3> ret = new List<Vector3>();
        // stopper is below the count only when a pole was hit, and list[stopper] is that pole's
        // tile.
        if(stopper < list.Count)
        {
            if(status == ATTACKSTATUS.ATTACK && !isCut)
            {
                // The pole tile's x and y are returned with z set to 4.
                ret.Add(new Vector3(list[stopper].x, list[stopper].y, 4));
                isCut = true;

            }
        }
        return ret;
    }
    public override ACTORTYPE GetEnemyType()
    {
        return ACTORTYPE.ARCHER;
    }
}
