/*
 * Shared base for grid gimmicks. Callers fill in direction, grid position, parent RectTransform
 * and AttackManager through the setters before Start runs, and each subclass then places itself
 * inside the parent with ConvertPosition. UpdateNormal and UpdatePause are empty hooks for
 * per-frame work while running or paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GimickBase : MonoBehaviour
{
    // 方向
    protected DIR dir;

    // 現在のUV上の位置と目的地のUVの位置
    protected Vector2 nowUvPos;
    protected Vector2 destUvPos;

    // 配置先の親
    protected RectTransform _parent;
    protected Vector2 parentSize;

    // ギミックのタイプ
    protected GIMICKTYPE type;

    // タイマー
    protected float timer;

    protected AttackManager attackManager;

    // 自身のUIのRecTransform
    [SerializeField]
    protected RectTransform gimickRectComponent;

    // フラグ
    protected bool flg = true;

    // アップデートを通常時と停止時で切り分け
    protected virtual void UpdateNormal()
    {

    }
    protected virtual void UpdatePause()
    {

    }

    // UVからRectTransformの位置座標に変換
    protected Vector2 ConvertPosition(Vector2 uvPos, Vector2 parentDefSize)
    {
        return new Vector2((parentDefSize.x * ((uvPos.x - 0.5f) / 6f)) - (parentDefSize.x / 2f),
            (parentDefSize.y * ((uvPos.y - 0.5f) / 6f)) - (parentDefSize.y / 2f));
    }

    // ここからゲッター、セッター
    public void SetDir(DIR dir) { this.dir = dir; }
    public DIR GetDir() { return dir; }

    public Vector2 GetNowUvPos() { return nowUvPos; }
    public void SetNowUVPos(Vector2 pos) { nowUvPos = pos; }

    public Vector2 GetDestUvPos() { return destUvPos; }
    public void SetDestUVPos(Vector2 pos) { destUvPos = pos; }
    
    public RectTransform GetParent() { return _parent; }
    public void SetParent(RectTransform parent) { _parent = parent; }

    public Vector2 GetParentSize() { return parentSize; }
    public void SetParentSize(Vector2 parentSize) { this.parentSize = parentSize; }

    public float GetTimer() { return this.timer; }
    public void SetTimer(float timer) { this.timer = timer; }

    public bool GetFlg() { return flg; }
    public void SetFlg(bool flg) { this.flg = flg; }

    public GIMICKTYPE GetType() { return type; }
    public void SetType(GIMICKTYPE type) { this.type = type; }

    public void SetAttackManager(AttackManager am) { attackManager = am; }
}
