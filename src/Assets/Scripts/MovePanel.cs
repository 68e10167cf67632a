/*
 * Directional move panel that places itself at its grid cell on Start, turns to face dir, and
 * advances the counter h every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePanel : GimickBase
{
    [SerializeField]
    private Image imageComponent;

    private float h = 0f;

    void Start()
    {
        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);

        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        // UP needs no turn; DOWN, LEFT and RIGHT rotate about z by 180, 90 and -90 degrees, and
        // positive angles turn counter-clockwise in Unity.
        if (dir == DIR.UP) { }
        else if (dir == DIR.DOWN)
        {
            gimickRectComponent.transform.Rotate(new Vector3(0, 0, 180));
        }
        else if (dir == DIR.LEFT)
        {
            gimickRectComponent.transform.Rotate(new Vector3(0, 0, 90));
        }
        else if (dir == DIR.RIGHT)
        {
            gimickRectComponent.transform.Rotate(new Vector3(0, 0, -90));
        }
        destUvPos = nowUvPos;
    }

    void Update()
    {
        ColorRandom();
    }

    /// <summary>
    /// h climbs 0.01 per frame and drops back to 0 once it goes above 1, which happens about every
    /// 100 frames.
    /// </summary>
    private void ColorRandom()
    {
        h += 0.01f;

        if (h > 1) h = 0;
    }
}
