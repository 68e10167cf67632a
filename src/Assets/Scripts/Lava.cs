/*
 * Lava gimmick that on Start matches the parent's scale, stores the parent size and places itself
 * at its grid cell, with its destination fixed to that cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lava : GimickBase
{
    private bool colorFlg;
    public Image imageComponent;
    private float v = 1.0f;

    void Start()
    {
        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);

        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        destUvPos = nowUvPos;
    }

    void Update()
    {
    }

    /// <summary>
    /// Bounces v between 0 and 1 in steps of 0.01: it falls until it reaches 0, then colorFlg flips
    /// and it rises until it reaches 1.
    /// </summary>
    private void ColorChange()
    {
        if (!colorFlg)
        {
            if (v <= 0)
            {
                colorFlg = true;
            }
        }
        else
        {
            if (v >= 1)
            {
                colorFlg = false;
            }
        }
        if (!colorFlg)
        {
            v -= 0.01f;
        }
        else
        {
            v += 0.01f;
        }
    }
}
