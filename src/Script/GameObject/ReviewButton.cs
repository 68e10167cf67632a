/*
 * Opens a review page whose address comes from a server call. Click plays the button sound, waits
 * 0.2 seconds, then calls ServerAPI.GetReviewURL with two callbacks: CallBackReview opens the
 * "url" entry of the returned dictionary, and CallBackError shows the offline panel.
 */
using UnityEngine;
using System.Collections;
using Garvevik;

public class ReviewButton : MonoBehaviour
{

	public GameObject offlinePanel;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	public void CallBackReview(System.Collections.IDictionary jsonlist)
	{
		// A null reply or lost network also falls back to the offline panel.
		if (jsonlist != null && Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL(jsonlist["url"].ToString());
		}
		else { 
			offlinePanel.SetActive (true);
			offlinePanel.transform.SetAsLastSibling ();
		}
	}

	public void CallBackError(GarvevikWWWERROR err)
	{
		offlinePanel.SetActive (true);
		offlinePanel.transform.SetAsLastSibling ();
	}
    public void Click()
    {
		StartCoroutine ("delay");
    }


	IEnumerator delay(){
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_button);
		yield return new WaitForSeconds (0.2f);
		ServerAPI.GetReviewURL ( new ServerManager.Response ( CallBackReview ),new ServerManager.ResponseOnError(CallBackError));
	}

}
