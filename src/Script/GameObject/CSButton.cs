/*
 * Opens a support inquiry form in the browser, passing the user ID, device model, OS and app
 * version as query parameters. After the button sound and a 0.2 second wait, each value is
 * URL-escaped and appended to the form address. With no network, the offline panel is shown
 * instead.
 */
using UnityEngine;
using System.Collections;
using Garvevik;
using UnityEngine.UI;
public class CSButton : MonoBehaviour
{

	private const string game_id = "garvevik044";
	private const string csform_url = "https://support.example/inquiry/game/form.php";
	private string entry_id = string.Empty;
	private string entry_model = string.Empty;
	private string entry_os = string.Empty;
	private string entry_appli = string.Empty;

	public GameObject offlinePanel;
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
		// Concatenating with an empty string turns the user ID into text before it is escaped.
		entry_id = WWW.EscapeURL (SystemManagerSingleton.userID+"");
		entry_model = WWW.EscapeURL (SystemInfo.deviceModel);
		entry_os = WWW.EscapeURL (SystemInfo.operatingSystem);
		entry_appli = WWW.EscapeURL (Application.version);
		//url取得 WWWフォームに「&」が含まれるとエラーになる
		string url =  csform_url+"?game_id=" + game_id +
			"&entry_id=" + entry_id + "&entry_model=" + entry_model + 
			"&entry_os=" + entry_os + "&entry_appli=" + entry_appli;

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL (url);
		} else {
			offlinePanel.SetActive (true);
			// SetAsLastSibling draws the panel above its siblings.
			offlinePanel.transform.SetAsLastSibling ();
		}
	}
}
