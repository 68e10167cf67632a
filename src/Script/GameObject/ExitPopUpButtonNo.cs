using UnityEngine;
using Garvevik;

/// <summary>
/// 終了ポップUPのNOボタンをクリックしたときの処理
/// </summary>
public class ExitPopUpButtonNo : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Click(){
	}
}
