using UnityEngine;
using Garvevik;

public class GarvevikClick : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (SaveDataManager.GetInt ("garvevikClickFlg") == 1) {
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("欢迎来到Choget", 100.0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Click(){
        SystemManagerSingleton.clickFlg = true;
	}
}
