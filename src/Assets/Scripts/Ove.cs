/*
 * Runs a fading gimmick that cycles through three corner cells while the game is not paused. While
 * flg is true it fades in. Once flg goes false it hides immediately, plays the HUGE sound once,
 * and counts down. When the countdown ends it respawns at a random corner and sets flg back to
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ove : GimickBase
{
    [SerializeField]
    private Image imageComponent;

    private float alpha;

    /// <summary>
    /// In the tutorial the countdown starts at zero, so the first respawn happens on the first
    /// frame that flg is false.
    /// </summary>
    private float respawnCount = (SystemManagerSingleton.isTutorial == true) ? 0 : 360;


    void Start()
    {
        // 親のサイズに合わせて、サイズ調整
        gimickRectComponent.localScale = _parent.localScale;

        // 親のサイズを格納
        parentSize = new Vector2(_parent.rect.width, _parent.rect.height);
        nowUvPos = new Vector2(1, 1);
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
            // Checking for a non-zero alpha makes the hide step and its sound run only once per
            // disappearance.
            if (alpha != 0)
            {
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.HUGE);
                alpha = 0;
                imageComponent.color = new Color(1f, 1f, 1f, alpha);
            }

            // The countdown drops by 30 units per second, so 360 units take about 12 seconds.
            respawnCount -= (Time.deltaTime * 30f);
            if (respawnCount <= 0)
            {
                RespawnPoint();
                respawnCount = 360;
                flg = true;
            }
        }

        // Moving to the last sibling each frame keeps it drawn above the other UI elements under
        // the same parent.
        this.transform.SetAsLastSibling();
    }
    void UpdatePause()
    {

    }

    void AlphaControl()
    {
        if (alpha < 1f)
        {
            alpha += 0.05f;
            imageComponent.color = new Color(1f, 1f, 1f, alpha);
        }
    }

    void RespawnPoint()
    {
        // The random float is truncated to an integer to pick a switch case.
        int i = (int)Random.Range(0f, 3f - Mathf.Epsilon);

        switch (i)
        {//左上、左下、右下
            case 0: nowUvPos = new Vector2(1, 1); break;
            case 1:
                nowUvPos = new Vector2(1, 6);
                break;
            case 2: nowUvPos = new Vector2(6, 6); break;
            case 3: nowUvPos = new Vector2(6, 6); break;
        }

        gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos, parentSize);
    }
}
