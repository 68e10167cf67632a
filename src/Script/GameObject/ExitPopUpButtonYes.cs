using UnityEngine;
using Garvevik;

/// <summary>
/// 終了ポップUPのYESボタンをクリックしたときの処理
/// </summary>
public class ExitPopUpButtonYes : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Click(){
	}
}
