/*
 * Grid item image that fades in next to a given parent. SetParent and SetUVPos must be called
 * before Start, which copies the parent's scale, measures the parent's rect and positions the item
 * with the same 6-by-6 cell mapping the gimmicks use. Update keeps the item ordered just before
 * the parent and raises alpha until the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;


public class StageItem : MonoBehaviour
{
    // UVでの位置
    private Vector2 uvPos;

    // そのアイテムの親
    private Transform parent;

    // 親のサイズ
    private Vector2 parentDefSize = new Vector2(0, 0);

    // 正方形の相当サイズ
    private Vector2 squareSize = new Vector2(0, 0);

    // フラグ
    private bool flg = false;

    // ギミックの種類
    private int type;

    private float alpha;
    void Start ()
    {
        transform.localScale = parent.localScale;

        // An index one below the parent's draws the item earlier, so the parent renders over it.
        // Update repeats this because the parent's index can change.
        transform.SetSiblingIndex(parent.GetSiblingIndex() - 1);
        // 親のサイズを取得
        parentDefSize = new Vector2(parent.GetComponent<RectTransform>().rect.width, parent.GetComponent<RectTransform>().rect.height);

        GetComponent<RectTransform>().anchoredPosition = ConvertPosition(uvPos);

        gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
    }
    
	void Update ()
    {
        transform.SetSiblingIndex(parent.GetSiblingIndex() - 1);
        if (flg == false)
        {
            // alpha starts at 0 and gains 0.02 per frame, so the fade takes roughly 50 frames. flg
            // becomes true on the first frame alpha exceeds 1, and calling SetFlg(true) skips the
            // fade.
            if (alpha <= 1)
            {
				alpha += 0.02f;
                gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
            }
            else
            {
                flg = true;
            }
        }

    }

    // ここからゲッター、セッター
    public Vector2 GetUVPos() { return this.uvPos; }
    public void SetUVPos(Vector2 pos) { this.uvPos = pos; }

    public Vector2 GetSquareSize() { return squareSize; }
    public void SetSquareSize(Vector2 squareSize) { this.squareSize = squareSize; }

    public Transform GetParent() { return parent; }
    public void SetParent(Transform parent) { this.parent = parent; }

    public Vector2 GetParentDefSize() { return parentDefSize; }
    public void SetParentDefSize(Vector2 parentDefSize) { this.parentDefSize = parentDefSize; }
    public bool GetFlg() { return flg; }
    public void SetFlg(bool flg) { this.flg = flg; }

    public int GetType() { return type; }
    public void SetType(int type) { this.type = type; }
    protected Vector2 ConvertPosition(Vector2 uvPos)
    {
        return new Vector2((parentDefSize.x * ((uvPos.x - 0.5f) / 6f)) - (parentDefSize.x / 2f),
            (parentDefSize.y * ((uvPos.y - 0.5f) / 6f)) - (parentDefSize.y / 2f));
    }
}
