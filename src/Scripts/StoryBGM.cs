using UnityEngine;

public class StoryBGM : MonoBehaviour {

	// Use this for initialization
	void Start() {
        SoundPlayer.Instance.PlayBGMFade(5, Mathf.Epsilon);
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
