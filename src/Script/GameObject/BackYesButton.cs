using UnityEngine;
using UnityEngine.UI;
using Garvevik;

public class BackYesButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(){
		Application.Quit ();
	}
}
