/*
 * Wood gimmick that on Start marks its type as WOOD, places itself at its grid cell and picks its
 * sprite by direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wood : GimickBase
{
    public Image imageComponent;

    public Sprite[] imageList;

    private float h = 0f;

    void Start()
    {
        // ギミックのタイプを変更
        type = GIMICKTYPE.WOOD;

        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);
        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        // imageList is indexed UP 0, DOWN 1, LEFT 2, RIGHT 3, so it needs at least four sprites.
        if (dir == DIR.UP)
        {
            imageComponent.sprite = imageList[0];
        }
        else if (dir == DIR.DOWN)
        {
            imageComponent.sprite = imageList[1];
        }
        else if (dir == DIR.LEFT)
        {
            imageComponent.sprite = imageList[2];
        }
        else if (dir == DIR.RIGHT)
        {
            imageComponent.sprite = imageList[3];
        }
        destUvPos = nowUvPos;
    }

    void Update()
    {
    }

    /// <summary>
    /// h climbs 0.01 per call and wraps back to 0 once it goes above 1.
    /// </summary>
    private void ColorRandom()
    {
        h += 0.01f;

        if (h > 1) h = 0;
    }
}
