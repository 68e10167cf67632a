/*
 * Runs the second tutorial, which places one slip gimmick on the stage and then walks
 * tutorialStatus up from 0. Message steps advance on a tap, one step waits for a right swipe, and
 * the last loads the TutorialC scene. Update records input before sequence consumes it, and
 * sequence clears the flags at the end of each call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialManagerB:MonoBehaviour,TapAreaInterface{
	/*
	 *	オブジェクト・UI部品
	 */
	public GameObject canvas;
	public GameObject bg;
	public GameObject stage;
	public A_Player_Tutorial player;
	public Sprite bgImage;
	public Sprite stageImage;
	public Text msg;
	public GameObject msgBox;
	public GameObject stageGimick;
	public GameObject tutorialFinger;
	public GameObject arrow;
	public RectTransform stageRectComponent;

	//演算用(変数)
	int tutorialStatus;

	//演算用
	bool rightSwiped;//右方向にスワイプしたか？
	bool tapped;
	bool waitFlg;

	InputManager inputManager;

	public Animator tutorialFingerAnimator;

	/*
	 *	リスト
	 */
	List<GimickBase> gimicks = new List<GimickBase>();

	public void TappedArea(){
		tapped = true;
	}

	void Awake(){
		//プレイヤーが動かないようにする
		SystemManagerSingleton.playerPauseFlag = true;

		//初めてプレイしているので、チュートリアル中のフラグをオンにする
		SystemManagerSingleton.isTutorial = true;
	}

	void Start () {
		//UIデータ設定
		bg.GetComponent<Image>().sprite = bgImage;
		stage.GetComponent<Image>().sprite = stageImage;
		bg.transform.SetAsFirstSibling();

		//プレイヤーにギミックのリストを渡す
		player.SetGimickList(gimicks);

		//ギミック生成
		StageGimickInstantiate(stageGimick,new Vector2(3,5),DIR.NONE,GIMICKTYPE.SLIP);

		inputManager = SystemManagerSingleton.inputManager.GetComponent<InputManager>();
	}

	void FixedUpdate(){
		if(SystemManagerSingleton.pauseFlg){
		}else{
			// UpdatePause runs only while pauseFlg is false, and it does nothing.
			UpdatePause();
		}
	}

	void UpdatePause(){
	}

	void MoveScene(string nextScene){
		SystemManagerSingleton.pauseFlg = false;
		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
	}

	// Update is called once per frame
	void Update () {
		// Only a right swipe (3) is recorded, and every other input is ignored.
		int put = PlayerInput();
		switch(put){
			//右スライド入力
			case 3:
				rightSwiped = true;
				break;
		}
		sequence();
	}

	void sequence(){
		switch(tutorialStatus){
			case 0:
				msgBox.SetActive(true);
				SystemManagerSingleton.pauseFlg = true;
				msg.text = "在地图上\n会有各种各样的陷阱。 ";
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 1:
				msg.text = "例如， \n站在这个滑溜溜的史莱姆地板上的话…";
				arrow.SetActive(true);
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 2:
				msgBox.SetActive(false);
				tutorialFinger.SetActive(true);
				// The hint depends on the reverse setting, while the step advances only on input
				// value 3 from PlayerInput.
				if(SystemManagerSingleton.isSwipeReverse){
					tutorialFingerAnimator.Play(Animator.StringToHash("swipeLeft"));
				}else{
					tutorialFingerAnimator.Play(Animator.StringToHash("swipeRight"));
				}
				if(rightSwiped){
					player.ForceRight();
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 3:
				msgBox.SetActive(true);
				tutorialFinger.SetActive(false);
				msg.text = "会打滑。";
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					// Advancing waits 0.5 s after the tap, and waitFlg is cleared when used so it
					// cannot fire again.
					StartCoroutine("waitIncrement",0.5f);
					tapped = false;
				}
				if(waitFlg){
					waitFlg = false;
					tutorialStatus++;
				}
				break;
			case 4:
				msg.text = "小心地图上的陷阱， \n一起努力通关吧！ ";
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 5:
				SystemManagerSingleton.pauseFlg = false;
				SystemManagerSingleton.playerPauseFlag = false;

				MoveScene("TutorialC");
				// Moves to 6, which no case matches, so the scene change is requested once.
				tutorialStatus++;
				break;
		}
		// Input flags last one frame.
		tapped = false;
		rightSwiped = false;
	}

	int PlayerInput(){
		// Uses the same priority as the first tutorial: up, down, left, right, then tap, with -1
		// when nothing is pressed.
		int change = -1;
		//スライド上入力
		if(inputManager.GetSlideDir() == 0 || Input.GetKey(KeyCode.UpArrow)){
			change = (int)InputManager.Swipe.TOP;
		}
		//スライド下入力
		else if(inputManager.GetSlideDir() == 1 || Input.GetKey(KeyCode.DownArrow)){
			change = (int)InputManager.Swipe.BOTTOM;
		}
		//スライド左入力
		else if(inputManager.GetSlideDir() == 2 || Input.GetKey(KeyCode.LeftArrow)){
			change = (int)InputManager.Swipe.LEFT;
		}
		//スライド右入力
		else if(inputManager.GetSlideDir() == 3 || Input.GetKey(KeyCode.RightArrow)){
			change = (int)InputManager.Swipe.RIGHT;
		}else if(inputManager.IsTapped() || Input.GetKeyDown(KeyCode.Return)){
			change = 4;
		}
		return change;
	}

	public int GetGameStatus(){
		// Always returns 0, whatever tutorialStatus is.
		return 0;
	}

	//ステージギミック生成関数
	private void StageGimickInstantiate(GameObject gimick , Vector2 uv , DIR dir,GIMICKTYPE type){
		// The prefab must carry a GimickBase component, and each later call works on the newest
		// entry, gimicks[Count-1].
		gimicks.Add(Instantiate(gimick).GetComponent<GimickBase>());
		gimicks[gimicks.Count-1].transform.SetParent(stageRectComponent);
		gimicks[gimicks.Count-1].SetParent(stageRectComponent);
		gimicks[gimicks.Count-1].SetNowUVPos(uv);
		gimicks[gimicks.Count-1].SetDir(dir);
		gimicks[gimicks.Count-1].SetType(type);
		// As the last sibling, it draws above the stage's other children.
		gimicks[gimicks.Count-1].transform.SetAsLastSibling();
	}

	IEnumerator waitIncrement(float sec){
		yield return new WaitForSeconds(sec);
		waitFlg = true;
	}

}
