/*
 * Base for one enemy attack on the 6x6 grid. Subclasses supply which cells it warns about and
 * hits, the color for each status, and the effect drawn in each status. The owning AttackManager
 * sets the manager, effect rect, cell and durations right after instantiating it, and Start then
 * registers it with that manager, which polls its color and cells every frame. Each Update picks
 * the tile color and draws the effect for the current status, or freezes the animator while the
 * game is paused outside the tutorial. SetStatus moves between statuses and fires the matching
 * hook.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AttackPos : MonoBehaviour {
    public RectTransform rect;

    public Animator anim;

    public UnityEngine.UI.Image image;

    protected AttackManager attackManager;

    public Color DefaultColor;
    /// <summary>
    /// Recomputed every unpaused Update from status and read by AttackManager through GetColor.
    /// </summary>
    protected Color color;

    protected float timer;

    protected ATTACKSTATUS status;
    protected float chargeDuration;
    public float attackDuration;
    public float afterDuration;
    protected float chargeStartFrame;
    protected float attackStartFrame;
    public float attackOffset;

    /// <summary>
    /// Set by the single-index SetUVPos; x and y are set by the other overload instead, and the
    /// form not used is left unchanged.
    /// </summary>
    protected int uv;
    protected float x;
    protected float y;
    protected DIR dir;

    protected RectTransform _parent;
    protected List<GimickBase> gimickList;
    protected bool isReverse;
    /// <summary>
    /// attackManager must already be set by SetAttackManager, which InstantiateAP does before Unity
    /// runs Start.
    /// </summary>
    public void Start()
    {
        AddToManager();
        status = ATTACKSTATUS.NONE;
    }
    public void Update()
    {
        // In the tutorial the pause flag is ignored and the attack keeps running.
        if (!SystemManagerSingleton.isTutorial)
        {
            if (SystemManagerSingleton.pauseFlg)
            {
                UpdatePause();
            }
            else
            {
                UpdateNormal();
            }
        }
        else {
            UpdateNormal();
        }
    }
    public virtual void UpdateNormal() {
        anim.speed = 1f;
        SetTileColor();
        DrawEffect();
    }
    public virtual void UpdatePause() {
        anim.speed = 0f;
    }
    public void SetTileColor() {
        // Any status other than the four handled below ends up transparent.
        color = new Color(0,0,0,0);
        if (status == ATTACKSTATUS.NONE) {
            color = GetInworkTileColor();
        }
        if (status == ATTACKSTATUS.CHARGE) {
            color = GetChargeTileColor();
        } else if (status == ATTACKSTATUS.FLASH) {
            color = GetFlashTileColor();
        } else if (status == ATTACKSTATUS.ATTACK) {
            color = GetAttackTileColor();
        }
    }
    public void DrawEffect() {
        if(status == ATTACKSTATUS.CHARGE) {
            ChargeEffectDraw();
        } else if(status == ATTACKSTATUS.FLASH) {
            FlashEffectDraw();
        } else if(status == ATTACKSTATUS.ATTACK) {
            AttackEffectDraw();
        }
    }
    public void AddToManager() {
        attackManager.AddAttackPos(this);
    }
    public void RemoveFromManager() {
        attackManager.RemoveAttackPos(this);
    }
    public Color GetColor() {
        return color;
    }
    public void SetTimer(float timer) {
        this.timer = timer;
    }
    public float GetTimer() {
        return timer;
    }
    /// <summary>
    /// The hook runs each time the status is set, even if it is unchanged; NONE runs no hook.
    /// </summary>
    public void SetStatus(ATTACKSTATUS attackStatus) {
        status = attackStatus;
        switch (status) {
            case ATTACKSTATUS.CHARGE:
                ChargeSetted();
                break;
            case ATTACKSTATUS.FLASH:
                FlashSetted();
                break;
            case ATTACKSTATUS.ATTACK:
                AttackSetted();
                break;
        }
    }
    public void Destruct() {
        attackManager.RemoveAttackPos(this);
        Destroy(this.gameObject);
    }
    public void SetUVPos(int uv, DIR dir) {
        this.uv = uv;
        this.dir = dir;
    }
    public void SetUVPos(int x, int y, DIR dir){
        this.x = x;
        this.y = y;
        this.dir = dir;
    }
    /// <summary>
    /// Width of one of the six columns of the effect rect; usable only after SetEffect.
    /// </summary>
    protected float BLOCKSIZE { get { return _parent.rect.width / 6; } }
    /// <summary>
    /// Same cell-to-center mapping as in AttackManager, but based on the parent's rect width and
    /// height rather than sizeDelta.
    /// </summary>
    protected Vector2 ConvertPosition(Vector2 uvPos)
    {
        return new Vector2(_parent.rect.width * ((uvPos.x - 0.5f) / 6) - _parent.rect.width / 2, _parent.rect.height * ((uvPos.y - 0.5f) / 6) - _parent.rect.height / 2);
    }
    public void SetEffect(RectTransform _parent) {
        this._parent = _parent;
    }
    public void SetAttackManager(AttackManager am) {
        attackManager = am;
    }
    public abstract List<Vector2> GetAttackPos();
    public abstract List<Vector2> GetWarningPos();

    public abstract Color GetInworkTileColor();
    public abstract Color GetChargeTileColor();
    public abstract Color GetFlashTileColor();
    public abstract Color GetAttackTileColor();
    public abstract List<Vector2> CalcAttackPos();
    public abstract void ChargeEffectDraw();
    public abstract void FlashEffectDraw();
    public abstract void AttackEffectDraw();
    public abstract void FlashSetted();

    /// <summary>
    /// Plays chargeSE unless it is se_NONE; overrides that call the base keep the sound.
    /// </summary>
    public virtual void ChargeSetted() {
        if(chargeSE != SEID.se_NONE) {
            SoundPlayer.Instance.PlaySE((int)chargeSE);
        }
    }
    public abstract ACTORTYPE GetEnemyType();
    public SEID chargeSE;
    public virtual void AttackSetted() {
        if (attackSE!= SEID.se_NONE)
        {
            SoundPlayer.Instance.PlaySE((int)attackSE);
        }
    }
    public SEID attackSE;
    /// <summary>
    /// The int time is stored as a float; InstantiateAP passes wait plus flash duration.
    /// </summary>
    internal void SetChargeDuration(int time)
    {
        chargeDuration = time;
    }
    internal void SetAttackDuration(int time)
    {
        attackDuration = time;
    }

    public void SetReverse(bool flg) {
        isReverse = flg;
    }
    public void SetGimickList(List<GimickBase> list) {
        gimickList = list;
    }
    /// <summary>
    /// Does nothing by default; subclasses that aim at the player override it.
    /// </summary>
    public virtual void SetPlayerUV(Vector2 uv) {

    }
    /// <summary>
    /// By default an attack reports no cut cells and no direction, so AttackManager records nothing
    /// for it.
    /// </summary>
    public virtual List<Vector3> GetCutPos() {
        return new List<Vector3>();
    }
    public virtual DIR GetAttackDir() {
        return DIR.NONE;
    }
}
