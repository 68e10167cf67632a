/*
 * Opens the page from ServerManager.GetCopyRightURL after the button sound and a 0.2 second wait.
 * When there is no network, the offline panel is shown on top instead.
 */
using UnityEngine;
using System.Collections;
using Garvevik;

public class CopyRightButton : MonoBehaviour {

	public GameObject offlinePanel;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Click(){
		StartCoroutine ("delay");
	}

	IEnumerator delay(){
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
		yield return new WaitForSeconds (0.2f);
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL (ServerManager.GetCopyRightURL());
		} else {
			offlinePanel.SetActive (true);
			offlinePanel.transform.SetAsLastSibling ();
		}
	}
}
