/*
 * Slip gimmick with no per-frame behaviour: on Start it matches the parent's scale, places itself
 * at its grid cell and sets its destination to that same cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slip : GimickBase
{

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
}
