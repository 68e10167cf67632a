using UnityEngine;
using UnityEngine.UI;

public class ShowVersion : MonoBehaviour {

    public Text version;

	// Use this for initialization
	void Start () {
        version.text = "Version: " + Application.version;
    }

	// Update is called once per frame
	void Update () {
	}
	
}
