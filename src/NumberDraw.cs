/*
 * Draws a number of up to five digits with sprite images, taking the value from shared game state
 * each frame: EnemyNum in CLASSIC mode, score in ENDLESS mode, and satanHp on the stageNo 7 /
 * stageId 5 stage, which overrides both. Slot 0 holds the ones digit and slot 4 the ten-thousands.
 * In CLASSIC mode and on that stage, leading zero digits are made transparent and the group is
 * shifted left 25 units per hidden digit from the position saved in Start. ENDLESS only swaps
 * sprites and leaves colors and position unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberDraw : MonoBehaviour {
    /// <summary>
    /// Index i holds the digit for 10^i; spriteNumber must hold the sprites for 0 to 9 in order,
    /// since the digit value is used as the index.
    /// </summary>
    public Image[] imageNumber = new Image[5];
    public Sprite[] spriteNumber = new Sprite[10];

    /// <summary>
    /// Sum of the 25-unit shifts for the hidden leading digits; reset every frame.
    /// </summary>
    private int gainWidth;
    public RectTransform rectComponent;
    private Vector3 defaultPos;

    void Start() {
        // z is zeroed first so that defaultPos, the base for every later shift, has z = 0.
        rectComponent.anchoredPosition3D = new Vector3(rectComponent.anchoredPosition3D.x, rectComponent.anchoredPosition3D.y, 0);
        defaultPos = rectComponent.anchoredPosition3D;
    }

    void Update() {
        gainWidth = 0;
        // Negative counts are clamped to 0 in the shared state itself, not just for display; in C#
        // a negative value would also give a negative remainder and so a negative index.
        if( SystemManagerSingleton.EnemyNum <= 0 ) {
            SystemManagerSingleton.EnemyNum = 0;
        }

        if( SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ) {
            // (n / 10^i) % 10 extracts digit i; for 347 this gives 7, 4, 3, 0, 0. Values of 100000
            // or more keep only their last five digits.
            imageNumber[0].sprite = spriteNumber[(SystemManagerSingleton.EnemyNum / 1) % 10];
            imageNumber[1].sprite = spriteNumber[(SystemManagerSingleton.EnemyNum / 10) % 10];
            imageNumber[2].sprite = spriteNumber[(SystemManagerSingleton.EnemyNum / 100) % 10];
            imageNumber[3].sprite = spriteNumber[(SystemManagerSingleton.EnemyNum / 1000) % 10];
            imageNumber[4].sprite = spriteNumber[(SystemManagerSingleton.EnemyNum / 10000) % 10];

            // Walks from the highest digit down; a digit is hidden only when it and every higher
            // digit are zero, so an inner zero such as the 0 in 305 stays visible.
            for( int i = 4 ; i >= 0 ; i-- ) {
                switch( i ) {
                    // For 347, slots 4 and 3 are both zero, so both hide and gainWidth becomes 50.
                    case 4:
                        if( (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 3:
                        if( (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 2:
                        if( (SystemManagerSingleton.EnemyNum / 100) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 1:
                        if( (SystemManagerSingleton.EnemyNum / 10) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 100) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.EnemyNum / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    // The ones digit is never hidden, so 0 still shows as a single 0 and the shift
                    // tops out at 4 × 25 = 100.
                    case 0:
                    default:
                        break;
                }
            }

            // Moves the group left by the hidden width; 347 sits 50 units left of defaultPos.
            rectComponent.anchoredPosition3D = new Vector3(defaultPos.x - gainWidth, defaultPos.y, 0);

        } else if( SystemManagerSingleton.gameMode == GAMEMODE.ENDLESS ) {
            // No colors or position change here, so whatever was set last stays.
            imageNumber[0].sprite = spriteNumber[(SystemManagerSingleton.score / 1) % 10];
            imageNumber[1].sprite = spriteNumber[(SystemManagerSingleton.score / 10) % 10];
            imageNumber[2].sprite = spriteNumber[(SystemManagerSingleton.score / 100) % 10];
            imageNumber[3].sprite = spriteNumber[(SystemManagerSingleton.score / 1000) % 10];
            imageNumber[4].sprite = spriteNumber[(SystemManagerSingleton.score / 10000) % 10];
        }

        // Runs after the mode branches and overwrites their sprites, so this stage always shows
        // satanHp.
        if( SystemManagerSingleton.stageNo == 7 &&
            SystemManagerSingleton.stageId == 5 ) {
            imageNumber[0].sprite = spriteNumber[(SystemManagerSingleton.satanHp / 1) % 10];
            imageNumber[1].sprite = spriteNumber[(SystemManagerSingleton.satanHp / 10) % 10];
            imageNumber[2].sprite = spriteNumber[(SystemManagerSingleton.satanHp / 100) % 10];
            imageNumber[3].sprite = spriteNumber[(SystemManagerSingleton.satanHp / 1000) % 10];
            imageNumber[4].sprite = spriteNumber[(SystemManagerSingleton.satanHp / 10000) % 10];


            // Reset so that hidden digits counted in the mode branch are not counted twice.
            gainWidth = 0;
            for( int i = 4 ; i >= 0 ; i-- ) {
                switch( i ) {
                    case 4:
                        if( (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 3:
                        if( (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 2:
                        if( (SystemManagerSingleton.satanHp / 100) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 1:
                        if( (SystemManagerSingleton.satanHp / 10) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 100) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 1000) % 10 == 0 &&
                            (SystemManagerSingleton.satanHp / 10000) % 10 == 0 ) {
                            gainWidth += 25;
                            imageNumber[i].color = new Color(0, 0, 0, 0);
                        } else {
                            imageNumber[i].color = new Color(1, 1, 1, 1);
                        }
                        break;
                    case 0:
                    default:
                        break;
                }
            }

            // Same shift rule as the CLASSIC branch, applied to satanHp.
            rectComponent.anchoredPosition3D = new Vector3(defaultPos.x - gainWidth, defaultPos.y, 0);

            }
        }
}
