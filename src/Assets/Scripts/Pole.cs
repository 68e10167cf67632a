/*
 * Pole gimmick that sits at its grid cell, raised by yPositionCoordinate. On each unpaused frame
 * it checks AttackManager's cut flags for its own cell and plays a matching effect animation.
 * While paused, the effect animator's speed is held at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pole : GimickBase
{
    public float yPositionCoordinate;

    public Animator effectAnim;
    public RectTransform rect;
    // Use this for initialization
    void Start()
    {
        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);
        Vector3 pos = ConvertPosition(nowUvPos, parentSize);
        pos.y += yPositionCoordinate;
        gimickRectComponent.anchoredPosition3D = pos;

        destUvPos = nowUvPos;
    }

    void Update()
    {
        if (!SystemManagerSingleton.pauseFlg) UpdateNormal();
        else UpdatePause();

    }

    void UpdateNormal()
    {
        int[] cutFlgList = attackManager.GetCutFlg();
        // The flag array is read as six per row with 1-based cells, so destUvPos (3, 2) reads
        // index (2-1)*6 + (3-1) = 8. destUvPos must therefore lie in 1..6 on both axes.
        if (cutFlgList[(int)(destUvPos.y - 1) * 6 + (int)(destUvPos.x - 1)] != 0)
        {
            switch (cutFlgList[(int)(destUvPos.y - 1) * 6 + (int)(destUvPos.x - 1)])
            {
                case 4:
                    rect.sizeDelta = new Vector2(100, 100);
                    rect.anchoredPosition3D = new Vector3(0, -40, 0);
                    // Values 4, 6 and 11 each resize the effect RectTransform and replay a clip
                    // from time 0; other non-zero values do nothing. Because playback starts from
                    // 0, the clip restarts on every frame the flag stays set.
                    effectAnim.Play("PoleArcher", -1, 0f);
                    break;
                case 6:
                    rect.sizeDelta = new Vector2(100, 100);
                    rect.anchoredPosition3D = new Vector3(0, -40, 0);
                    effectAnim.Play("PolePaladin", -1, 0f);
                    break;
                case 11:
                    rect.sizeDelta = new Vector2(140, 210);
                    rect.anchoredPosition3D = new Vector3(0, 5, 0);
                    effectAnim.Play("PoleBomb", -1, 0f);
                    break;
            }
        }
        // Restores the animator speed after a pause, since UpdatePause sets it to 0.
        effectAnim.speed = 1f;
    }

    void UpdatePause()
    {
        effectAnim.speed = 0f;
    }
}
