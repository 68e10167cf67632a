/*
 * Plays the scripted dialogue for the current stage. Start picks one MessageList from story by
 * stage number. Update then calls sequence every frame, which shows the current Message's speaker,
 * text and image. A tap delivered through TappedArea moves storyStatus forward, but only while
 * ChangeText has left isProceedable set. When the next image differs, ChangeText hides the box for
 * a wait, and loadBGMAfter switches tracks when the bgm changes. Once storyStatus reaches the list
 * length, the scene changes a single time.
 */
using UnityEngine;
using System.Collections;
using Garvevik;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour,TapAreaInterface {

	public GameObject messageWait;
	/// <summary>
	/// Index into story[storySelector].messagelist. It runs from 0 to Count(), then is pushed one
	/// past Count() so the scene change in sequence happens only once.
	/// </summary>
	int storyStatus = 0;

	public bool applyOverrideStory = false;
	public int overrideSelector = -1;

	/// <summary>
	/// Indexed by storySelector, so selector 9 needs at least ten entries. Each messagelist must be
	/// non-empty, because sequence reads element 0 for the opening BGM.
	/// </summary>
	public MessageList[] story;

	public GameObject charName;
	public GameObject msg;
	public GameObject msgBox;
	public GameObject msgonoffButton;
	public GameObject imageBoard;
	public GameObject slimeBoard;
	public GameObject blackBoard;

	/// <summary>
	/// Set by TappedArea and cleared at the end of each sequence call while messages remain, so a
	/// tap not used by the next sequence call is dropped.
	/// </summary>
	bool tapped;
	/// <summary>
	/// False while ChangeText waits. Taps are ignored and messageWait is hidden until it turns
	/// true.
	/// </summary>
	bool isProceedable;
	int storySelector;
	/// <summary>
	/// Lets the first message's BGM and the initial 3-second ChangeText wait start only once.
	/// </summary>
	bool isFirst = true;

	float slimeAlpha = 1.0f;
	/// <summary>
	/// Seconds for slimeBoard alpha to fall from 1 to 0. It is also cast to int as the ChangeText
	/// delay when that board appears.
	/// </summary>
	float slimeFadeTime = 5.0f;

	[System.Serializable]
	public class Message
	{
		public string chara;
		[Multiline]
		public string text;
		public Sprite image;
		public SEID se;
		public BGMID bgm;
		public float delayTime;
	}

	[System.Serializable]
	public class MessageList{
		public Message[] messagelist;

		public int Count(){
			return messagelist.Length;
		}
	}



	void Awake()
	{

	}

	// Use this for initialization
	void Start () {

		// Defaults to the stage number; the two cases below redirect to story entries 8 and 9.
		storySelector = SystemManagerSingleton.stageNo;
		// 隠しステージメッセージ差し替えここから
		if ( SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 && SystemManagerSingleton.hardFlg == false ) {
			storySelector = 8;
		}else if (SystemManagerSingleton.stageNo == 8 ) {
			storySelector = 9;
		}
		//隠しステージメッセージ差し替えここまで

		if (Garvevik.SocialManager.Instance.isLogin) {

			// Runs only when SocialManager reports a login. Stage numbers 0 to 7 each pass their
			// own string with 100 to ActualRelease; other numbers pass nothing.
			switch (SystemManagerSingleton.stageNo) {
			case 0:
				SystemManagerSingleton.Instance.ActualRelease ("突然 变成了 史莱姆！", 100);
				break;

			case 1:
				SystemManagerSingleton.Instance.ActualRelease ("盛气凌人的大姐", 100);
				break;

			case 2:
				SystemManagerSingleton.Instance.ActualRelease ("所谓真正的狩猎", 100);
				break;

			case 3:
				SystemManagerSingleton.Instance.ActualRelease ("走过路过不要错过", 100);
				break;

			case 4:
				SystemManagerSingleton.Instance.ActualRelease ("久违的那家伙", 100);
				break;

			case 5:
				SystemManagerSingleton.Instance.ActualRelease ("魔王", 100);
				break;

			case 6:
				SystemManagerSingleton.Instance.ActualRelease ("要打吗？", 100);
				break;

			case 7:
				SystemManagerSingleton.Instance.ActualRelease ("贤者的解闷消遣", 100);
				break;

			default:
				break;

			}

		}
	}

	
	void MoveScene(string nextScene){
		// Fades the BGM out over 0.5 s and clears pauseFlg before CurtainManagerSingleton changes
		// the scene.
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime( SoundPlayer.BgmFade.Out, 0.5f );
		SystemManagerSingleton.pauseFlg = false;
		CurtainManagerSingleton.Instance.MoveScene(nextScene);
	}





	// Update is called once per frame
	void Update () {
		
		if (!isProceedable){
			messageWait.gameObject.SetActive(false);
		}else{
			messageWait.gameObject.SetActive(true);
		}
		if (SystemManagerSingleton.inputManager.GetComponent< InputManager >().IsTapped() || Input.GetKeyDown (KeyCode.Return)){
		}

		if(slimeBoard.gameObject.activeSelf && slimeAlpha > 0){
			// Alpha falls by 1/slimeFadeTime per second, so with 5 s it drops 0.2 per second and
			// hits 0 after five seconds. From then on, the board is hidden and imageBoard is set
			// fully opaque every frame.
			slimeAlpha -= (1 / slimeFadeTime) * Time.deltaTime;
			slimeBoard.GetComponent< Image >().color = new Color(1,1,1,slimeAlpha);
		}else if (slimeAlpha <= 0){
			slimeBoard.gameObject.SetActive (false);
			imageBoard.GetComponent< Image >().color = new Color(1,1,1,1);
		}

		// The black board shows only on the seventh message (storyStatus 6) of entry 3.
		if (storySelector == 3 && storyStatus == 6) {
			blackBoard.SetActive (true);
		} else {
			blackBoard.SetActive (false);
		}


		sequence();
	}

	void sequence(){

		// Below Count, this branch displays the message and may advance. Equal to Count, it
		// changes scene and increments, so later frames do nothing.
		if (storyStatus < story [storySelector].Count ()) {
			if (isFirst) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade ((int)story [storySelector].messagelist [0].bgm, Mathf.Epsilon , -1 , true);
				StartCoroutine ("ChangeText", 3);
				isFirst = false;

			}

			charName.gameObject.GetComponent<Text>().text = story[storySelector].messagelist[storyStatus].chara;
			msg.gameObject.GetComponent<Text>().text = story[storySelector].messagelist[storyStatus].text;
			imageBoard.gameObject.GetComponent<Image>().sprite = story[storySelector].messagelist[storyStatus].image;
			// A message with no speaker name is centred; otherwise it is left aligned.
			if (charName.gameObject.GetComponent<Text> ().text == string.Empty) {
				msg.gameObject.GetComponent<Text> ().alignment = TextAnchor.UpperCenter;
			} else {
				msg.gameObject.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
			}

			// A tap advances only after ChangeText has finished and the message box is visible.
			if (tapped && isProceedable && msgBox.activeSelf)
			{
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				// imageBoard already holds the current message's sprite. If the next image
				// differs, the box hides and returns after 1 s. Leaving entry 9's second message,
				// it instead waits (int)slimeFadeTime = 5 s while Update fades the slime board.
				if (storyStatus+1 < story[storySelector].Count() && imageBoard.gameObject.GetComponent<Image>().sprite != story[storySelector].messagelist[storyStatus+1].image ){
					msgBox.gameObject.SetActive(false);
					if (storySelector == 9 && storyStatus == 1) {
						slimeBoard.gameObject.SetActive (true);
						StartCoroutine ("ChangeText", (int)slimeFadeTime);
					} else {
						StartCoroutine ("ChangeText", 1);
					}
				}

				// The sound effect of the message being left plays on the tap.
				if (story [storySelector].messagelist [storyStatus].se != SEID.se_NONE) {
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)story [storySelector].messagelist [storyStatus].se);
				}


				// On a bgm change, the current track fades over 0.4 s. loadBGMAfter reads
				// storyStatus+1 before its first yield, which is still inside StartCoroutine and
				// so before the increment below.
				if (storyStatus + 1 < story [storySelector].Count () && story [storySelector].messagelist [storyStatus].bgm != story [storySelector].messagelist [storyStatus + 1].bgm) {
					SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime ((int)story [storySelector].messagelist [storyStatus].bgm, SoundPlayer.BgmFade.Out, 0.4f , 0.0f );
					StartCoroutine ("loadBGMAfter");

				}
				storyStatus ++;
			}
			tapped = false;
		}else if(storyStatus == story[storySelector].Count()){
			// Selectors 1 to 7 set isTutorial true; 0, 8 and 9 set it false.
			if ( storySelector <8 && storySelector >0) {
				SystemManagerSingleton.isTutorial = true;
			} else {
				SystemManagerSingleton.isTutorial = false;
			}

			// Entry 9 returns to StageSelect and resets stageNo to 0. Entry 0 goes to TutorialA,
			// and every other entry goes to Stage.
			if ( storySelector == 9 ) {
				MoveScene("StageSelect");
				SystemManagerSingleton.stageNo = 0;
			} else if( storySelector == 0 ) {
				MoveScene("TutorialA");
			} else {
				MoveScene ("Stage");
			}


			storyStatus ++;
		}

	}

	/// <summary>
	/// Started by name, so the string passed to StartCoroutine must match. It blocks progress and
	/// hides the toggle button for whole seconds, then shows the box and allows taps.
	/// </summary>
	IEnumerator ChangeText(int seconds)
	{
		msgonoffButton.SetActive(false);
		isProceedable = false;
		yield return new WaitForSeconds(seconds);
		msgBox.gameObject.SetActive(true);
		msgonoffButton.SetActive(true);
		isProceedable = true;
	}
	/// <summary>
	/// Called through TapAreaInterface, as isTapped does. It only records the tap for the next
	/// sequence call.
	/// </summary>
	public void TappedArea ()
	{
		tapped = true;

	}

	IEnumerator loadBGMAfter(){
		BGMID bgmID = story [storySelector].messagelist [storyStatus + 1].bgm;
		yield return new WaitForSeconds ( story[storySelector].messagelist [storyStatus + 1].delayTime );
		// bgm_none fades the music out instead of starting a new track.
		if ( bgmID != BGMID.bgm_none) {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade ((int)bgmID, 0.5f , -1 , true );
		} else {
			SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime ( SoundPlayer.BgmFade.Out, 0.5f );

		}

	}

}
