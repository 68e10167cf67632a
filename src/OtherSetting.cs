/*
 * Each frame, picks a sprite for an image from the game mode and stage, and moves its
 * RectTransform left from a position recorded in Start. With spotcheck set, the shift is 25 units
 * for each leading zero among the upper four digits of a five-digit value: EnemyNum in CLASSIC, or
 * satanHp in ENDLESS stage 7 id 5. Without spotcheck, scale and offset are set per mode instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherSetting : MonoBehaviour {
    public Image imageComponent;
    public Sprite[] spriteList = new Sprite[3];

    /// <summary>
    /// Leftward offset in units, rebuilt from zero every Update and applied once at the end of
    /// Update.
    /// </summary>
    private int gainWidth;
    public RectTransform rectComponent;
    private Vector3 defaultPos;
    public bool spotcheck;
    public RectTransform _parent;

    void Start() {
        // Moves the rect's own parent, not the rect, under _parent, then matches the rect's scale
        // to _parent.
        this.rectComponent.parent.SetParent(this._parent);
        this.rectComponent.localScale = this._parent.localScale;

        rectComponent.anchoredPosition3D = new Vector3(rectComponent.anchoredPosition3D.x, rectComponent.anchoredPosition3D.y, 0);
        // Captured after z is zeroed, so every later placement relative to this point keeps z at
        // 0.
        defaultPos = rectComponent.anchoredPosition3D;
    }

    void Update() {
        gainWidth = 0;
        // Reset to opaque white each frame, so hiding in an earlier frame does not persist after
        // the state changes.
        imageComponent.color = new Color(1, 1, 1, 1);
        if( SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ) {
            if( spriteList[0] ) {
                imageComponent.sprite = spriteList[0];
            }
        } else if( SystemManagerSingleton.gameMode == GAMEMODE.ENDLESS && SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 ) {
            if( spriteList[2] ) {
                imageComponent.sprite = spriteList[2];
            }
        } else {
            if( spriteList[1] ) {
                imageComponent.sprite = spriteList[1];
            } else {
                // With no sprite for this mode, the image is made fully transparent.
                imageComponent.color = new Color(0, 0, 0, 0);
            }
        }

        if( spotcheck ) {
            if( SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ) {
                // The checks accumulate left to right. For example, 345 has zero in the 10000s and
                // 1000s places but 3 in the 100s, so the first two add 25 each: gainWidth = 50, x
                // = defaultPos.x - 50. Only the lowest five digits are examined.
                if( (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                    gainWidth += 25;
                }

                if( (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                    gainWidth += 25;
                }

                if( (SystemManagerSingleton.EnemyNum / 100) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                    gainWidth += 25;
                }

                if( (SystemManagerSingleton.EnemyNum / 10) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 100) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                    (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {

                    gainWidth += 25;
                }
            } else {
                if( SystemManagerSingleton.gameMode == GAMEMODE.ENDLESS && SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 ) {
                    if( (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                        gainWidth += 25;
                    }

                    if( (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                        gainWidth += 25;
                    }

                    if( (SystemManagerSingleton.satanHp / 100) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                        gainWidth += 25;
                    }

                    if( (SystemManagerSingleton.satanHp / 10) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 100) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                        (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {

                        gainWidth += 25;
                    }
                } else {

                    // In spotcheck mode, any state other than CLASSIC or the special stage is
                    // hidden regardless of the sprite chosen above.
                    imageComponent.color = new Color( 0, 0, 0, 0 );
                }
            }
        } else {
            if( SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ) {
                rectComponent.localScale = new Vector3( 1, 1, 1 );
                rectComponent.anchoredPosition3D = new Vector3( defaultPos.x, defaultPos.y, 0 );
            } else if( SystemManagerSingleton.gameMode == GAMEMODE.ENDLESS && SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 ) {
                rectComponent.localScale = new Vector3( 1, 1, 1 );
                rectComponent.anchoredPosition3D = defaultPos;
            } else {
                // Widens only x, by 1.5, and shifts left 15 units.
                rectComponent.localScale = new Vector3( 1.5f, 1, 1 );
                rectComponent.anchoredPosition3D = defaultPos;
                gainWidth = 15;
            }
        }

        // Overrides every anchoredPosition3D set earlier in this frame. Only gainWidth and
        // defaultPos decide the final position.
        rectComponent.anchoredPosition3D = new Vector3( defaultPos.x - gainWidth, defaultPos.y, 0 );
    }
}
