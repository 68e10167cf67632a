using UnityEngine;
using UnityEngine.UI;

public class Mainenance : MonoBehaviour {

    public Text errText;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (SystemManagerSingleton.err != null &&
            SystemManagerSingleton.specailErrorStr == "")
            errText.text = SystemManagerSingleton.err.message;
        else
            errText.text = "通信连接失败。";
    }
}
