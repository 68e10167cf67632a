/*
 * Each frame, appends the SocialManager login state to the shared debugText and disables the
 * button while the player is logged in. Click asks SocialManager to log in, passing null.
 */
using UnityEngine;

public class GooglePlayLogin : MonoBehaviour
{
	public UnityEngine.UI.Button button;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

		// This adds one line to debugText on every frame the component runs.
		SystemManagerSingleton.debugText += "\n isLogin::"+Garvevik.SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.isLogin;
		if (Garvevik.SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.isLogin) {
			button.interactable = false;
		} else {
			button.interactable = true;
		}
    }
    public void Click()
	{
		Garvevik.SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.Login (null);
    }
    void OnApplicationPause(bool pauseStatus)
    {
        
        if (pauseStatus == false)
        {
        }

    }

}
