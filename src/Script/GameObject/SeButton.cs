/*
 * Toggles sound effects. Update shows buttonSprite[0] while the shared seFlg is on and
 * buttonSprite[1] when it is off. Click flips the flag and stores it under seFlg.
 */
using UnityEngine;
using Garvevik;

public class SeButton : MonoBehaviour
{

    public Sprite[] buttonSprite;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (SystemManagerSingleton.seFlg)
        {
			gameObject.GetComponent<UnityEngine.UI.Image>().sprite = buttonSprite[0];
        }
        else
        {
			gameObject.GetComponent<UnityEngine.UI.Image>().sprite = buttonSprite[1];
        }
    }

    public void Click()
    {
        SystemManagerSingleton.seFlg = !SystemManagerSingleton.seFlg;
        SaveDataManager.SetBool("seFlg", SystemManagerSingleton.seFlg);
    }

}
