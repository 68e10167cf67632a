/*
 * Runs a fading gimmick that reappears on one of eight edge cells of a 6x6 grid, starting at (1,2)
 * and invisible. While flg is true and the game is not paused, it fades in. When flg is false it
 * snaps to transparent and counts down. When the countdown ends it picks a new cell and sets flg
 * back to true, so a fade-in starts there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plant : GimickBase
{
    [SerializeField]
    private Image imageComponent;

    private float alpha;

    private float respawnCount = 60;

    void Start()
    {
        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);
        nowUvPos = new Vector2(1, 2);
        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);

        imageComponent.color = new Color(1f, 1f, 1f, alpha);

        destUvPos = nowUvPos;
    }

    void Update()
    {
        if (!SystemManagerSingleton.pauseFlg) UpdateNormal();
        else UpdatePause();
    }

    void UpdateNormal()
    {
        if (flg == true)
        {
            AlphaControl();
        }
        else
        {
            if (alpha != 0)
            {
                alpha = 0;
                imageComponent.color = new Color(1f, 1f, 1f, alpha);
            }

            // The countdown drops by 30 units per second, so the 60-unit wait lasts about 2
            // seconds.
            respawnCount -= (Time.deltaTime * 30f);
            if (respawnCount <= 0)
            {
                RespawnPoint();
                respawnCount = 60;
                flg = true;
            }
        }
    }
    void UpdatePause()
    {

    }

    void AlphaControl()
    {
        if (alpha < 1f)
        {
            // At 0.05 per frame, the image reaches full opacity after about 20 frames.
            alpha += 0.05f;
            imageComponent.color = new Color(1f, 1f, 1f, alpha);
        }
    }

    void RespawnPoint()
    {
        // Truncating the random float gives the case number that chooses the cell.
        int i = (int)Random.Range(0f, 8f - Mathf.Epsilon);

        switch (i)
        {
            case 0: nowUvPos = new Vector2(1, 2); break;
            case 1:
                nowUvPos = new Vector2(2, 1);
                break;
            case 2: nowUvPos = new Vector2(1, 5); break;
            case 3: nowUvPos = new Vector2(2, 6); break;
            case 4: nowUvPos = new Vector2(5, 1); break;
            case 5: nowUvPos = new Vector2(6, 2); break;
            case 6: nowUvPos = new Vector2(5, 6); break;
            case 7: nowUvPos = new Vector2(6, 5); break;
        }

        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
    }
}
