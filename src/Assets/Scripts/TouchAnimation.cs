/*
 * Ivy counter badge that starts hidden at (10, 50). Each frame it shows the image and the yellow
 * count text only while SystemManagerSingleton.ivyFlg is set, and moves itself to the front when
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchAnimation : MonoBehaviour {
    private Text child;
    private Image instance;
	// Use this for initialization
	void Start ()
    {
        child = GetComponentInChildren<Text>();
        GetComponent<RectTransform>().anchoredPosition = new Vector3(10, 50, 0);
        instance = gameObject.GetComponent<Image>();
        instance.color = new Color(1, 1, 1, 0);
        child.color = new Color(1, 1, 1, 0);
    }
	
	void Update ()
    {
        if (!SystemManagerSingleton.ivyFlg)
        {
            instance.color = new Color(1, 1, 1, 0);
            child.color = new Color(1, 1, 0, 0);
            child.text = SystemManagerSingleton.defaultIvyCount.ToString();
        }
        else
        {
            instance.color = new Color(1, 1, 1, 1);
            child.color = new Color(1, 1, 0, 1);
            transform.SetAsLastSibling();
        }
        // Runs after both branches, so the label ends every frame showing ivyCount.
        child.text = SystemManagerSingleton.ivyCount.ToString();
    }
}
