using UnityEngine;

public class MenuBGM : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // An Epsilon fade time reaches full volume on the first Update.
        SoundPlayer.Instance.PlayBGMFade((int)SoundPlayer.BGM.Operation, Mathf.Epsilon);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
