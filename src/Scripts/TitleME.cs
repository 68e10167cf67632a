using UnityEngine;

public class TitleME : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SoundPlayer.Instance.PlayBGMFade(6 , Mathf.Epsilon, -1 , false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
