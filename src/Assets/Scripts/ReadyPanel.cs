using UnityEngine;
using UnityEngine.UI;

public class ReadyPanel : MonoBehaviour {
    public GameObject go;
    public GameObject image;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Go()
    {
        image.gameObject.GetComponent<Image>().sprite = go.gameObject.GetComponent<Image>().sprite;
        // Opaque white shows the copied sprite unaltered, even if the image was transparent
        // before.
        image.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }
}
