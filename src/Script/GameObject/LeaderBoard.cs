/*
 * Shows the leaderboard after the button sound and a 0.2 second coroutine wait, and logs in first
 * when the player is not logged in. A failed login returns without showing anything.
 */
using UnityEngine;
using System.Collections;
using Garvevik;

public class LeaderBoard : MonoBehaviour
{
	public GameObject loginFailPanel;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Click()
    {

		StartCoroutine ("delay");
    }
	IEnumerator delay(){
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
		yield return new WaitForSeconds (0.2f);
		if (SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.isLogin == false) {
			SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.Login (isSuccessed => {
				if (isSuccessed){
					SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.ShowLeaderBoard ();
				
				}
				else{
				return;
				}
			});
		} else {
			SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.ShowLeaderBoard ();
		}
	}
}
