/*
 * Each time the button is enabled, it picks its layout and sprite from the last stage result.
 * After a clear it is centred and larger; otherwise it is shifted right and smaller and shows the
 * fail sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapButton : MonoBehaviour {


    public RectTransform rect;
    public Image image;
    public Sprite clearSprite;
    public Sprite failSprite;
    public Sprite storySprite;

    void OnEnable() {


        if (SystemManagerSingleton.stageClearFlg) {
            rect.anchoredPosition = new Vector2(0,-210);
            rect.sizeDelta = new Vector2(234,110);
            // The story sprite replaces the clear sprite only for stage 7, id 5, when hardFlg is
            // off.
            if (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 && !SystemManagerSingleton.hardFlg) {
                image.sprite = storySprite;
            }
            else {
                image.sprite = clearSprite;
            }
        }
        else {
            rect.anchoredPosition = new Vector2(260, -210);
            rect.sizeDelta = new Vector2(195,84);
            image.sprite = failSprite;
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Click() {

    }
}
