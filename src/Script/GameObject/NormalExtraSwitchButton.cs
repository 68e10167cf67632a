/*
 * Switches between normal and extra modes. Update sets the image to half alpha when extra is not
 * enabled. When hardFlg is set, it places the button at x -285 mirrored; otherwise it places it at
 * x 340. Click flips hardFlg when extra is enabled and otherwise opens the locked panel, playing a
 * different sound in each case.
 */
using UnityEngine;
using Garvevik;
using UnityEngine.UI;

public class NormalExtraSwitchButton : MonoBehaviour
{

    public Image image;
    /// <summary>
    /// Not shown in the Inspector. Decides whether Click toggles hardFlg or opens the locked panel.
    /// </summary>
    [HideInInspector]
    public bool isExtraEnabled;
    public GameObject extraLockedPanel;
    public RectTransform rectTransform;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isExtraEnabled)
        {
            image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
		if (SystemManagerSingleton.hardFlg) {
			// The Vector2 converts to anchoredPosition3D with a z of 0. The -1 x scale mirrors the
			// button horizontally.
			rectTransform.anchoredPosition3D = new Vector2(-285 ,-44);
			rectTransform.localScale = new Vector3 (-1, 1, 1);
		} else {
			rectTransform.anchoredPosition3D = new Vector2 (340 ,-44);
			rectTransform.localScale = new Vector3 (1, 1, 1);
		}
    }

    public void Click()
    {
        if (isExtraEnabled)
        {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (36);
            SystemManagerSingleton.hardFlg = !SystemManagerSingleton.hardFlg;
        }
        else
        {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (35);
			extraLockedPanel.gameObject.SetActive (true);
        }
    }
}
