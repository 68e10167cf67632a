using UnityEngine;
using Garvevik;

public class BackNoButton : MonoBehaviour {

	public GameObject quitPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(){
		quitPanel.gameObject.SetActive (false);
	}
}
