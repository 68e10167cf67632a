/*
 * Runs the first tutorial as a numbered step machine driven from Update. Step 1 asks for normal or
 * reversed swipes and saves the choice. Later steps show messages that advance on a tap, step 5
 * has the player swipe to the arrow, and step 7 loads the next tutorial scene. FixedUpdate turns
 * input into swipe flags and TappedArea sets the tap flag; sequence consumes them and clears them
 * all at the end of every call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialManagerA:MonoBehaviour,TapAreaInterface{
	//オブジェクトやUI部品
	public GameObject canvas;
	public GameObject bg;
	public GameObject stage;
	public A_Player_Tutorial player;

	public Sprite bgImage;
	public Sprite stageImage;
	public Button normal;
	public Button reverse;
	public GameObject arrow;
	public GameObject tutorialFinger;
	public GameObject msgBox;
	public GameObject changeFlickPanel;
	public GameObject tapArea;
	public Text msg;

	//演算用(変数)
	int tutorialStatus = 1;

	//演算用(フラグ)
	bool tapped;
	bool leftSwiped;
	bool upSwiped;
	bool downSwiped;
	bool rightSwiped;
	bool waitFlg;

	InputManager inputManager;

	public Animator tutorialFingerAnimator;

	/// <summary>
	/// Records a tap, and the flag lasts only until the end of the next sequence call.
	/// </summary>
	void TapAreaInterface.TappedArea(){
		tapped = true;
	}
	void Awake(){
		//初めてプレイしているので、チュートリアル中のフラグをオンにする
		SystemManagerSingleton.isTutorial = true;
		
	}

	// Use this for initialization
	void Start () {
		//UIデータ設定
		bg.GetComponent<Image>().sprite = bgImage;
		stage.GetComponent<Image>().sprite = stageImage;
		bg.transform.SetAsFirstSibling();

		// Either button advances to step 2 and stores the chosen direction as isSwipeReverse in
		// save data at once.
		normal.onClick.AddListener(()=>{
			tutorialStatus++;
			SystemManagerSingleton.isSwipeReverse = false;
			Garvevik.SaveDataManager.SetBool("isSwipeReverse",SystemManagerSingleton.isSwipeReverse);
			Garvevik.SaveDataManager.Save();
		});

		reverse.onClick.AddListener(()=>{
			tutorialStatus++;
			SystemManagerSingleton.isSwipeReverse = true;
			Garvevik.SaveDataManager.SetBool("isSwipeReverse",SystemManagerSingleton.isSwipeReverse);
			Garvevik.SaveDataManager.Save();
		});

		inputManager = SystemManagerSingleton.inputManager.GetComponent<InputManager>();
	}

	void FixedUpdate(){
		//入力を判定する
		switch(PlayerInput()){
			//上フリックを受け付けた場合
			case 0:
				upSwiped = true;
				break;

			//下フリックを受け付けた場合
			case 1:
				downSwiped = true;
				break;

			//左フリックを受け付けた場合
			case 2:
				leftSwiped = true;
				break;

			//右フリックを受け付けた場合
			case 3:
				rightSwiped = true;
				break;

			//タップor決定キー
			case 4:
				break;
		}
	}

	void MoveScene(string nextScene){
		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
		SystemManagerSingleton.pauseFlg = false;
	}

	// Update is called once per frame
	void Update () {
		sequence();
	}

	void sequence(){
		switch(tutorialStatus){
			case 1:
				tutorialFinger.SetActive(false);
				changeFlickPanel.SetActive(true);
				msgBox.SetActive(false);
				tapArea.SetActive(false);
				break;
			case 2:
				changeFlickPanel.SetActive(false);
				SystemManagerSingleton.pauseFlg = true;
				msg.text = "触屏滑动的方向可以随时\n在主界面的选项中进行调整。 ";
				tapArea.SetActive(true);
				msgBox.SetActive(true);
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 3:
				SystemManagerSingleton.pauseFlg = true;
				msg.text = "用手指滑动屏幕\n就可以让勇者移动位置。 ";
				if(tapped){
					tutorialStatus++;
					tapped = false;
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
				}
				break;
			case 4:
				SystemManagerSingleton.pauseFlg = true;
				arrow.SetActive(true);
				msg.text = "试试移动到箭头所指的地方吧。 ";
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 5:
				SystemManagerSingleton.pauseFlg = true;
				msgBox.SetActive(false);
				tutorialFinger.SetActive(true);
				// Chooses the finger hint toward the target (5,2), fixing x first and then y. For
				// example, destination (3,2) in normal mode plays swipeRight, while (5,4) plays
				// swipeDown. Reverse mode shows the opposite direction in each case.
				if(!SystemManagerSingleton.isSwipeReverse){
					if(player.GetDestUvPos().x < 5){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeRight"));
					}else if(player.GetDestUvPos().x > 5){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeLeft"));
					}else if(player.GetDestUvPos().y > 2){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeDown"));
					}else{
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeUp"));
					}
				}else{
					if(player.GetDestUvPos().x < 5){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeLeft"));
					}else if(player.GetDestUvPos().x > 5){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeRight"));
					}else if(player.GetDestUvPos().y > 2){
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeUp"));
					}else{
						tutorialFingerAnimator.Play(Animator.StringToHash("swipeDown"));
					}
				}
				// At most one Force call runs per frame, in the order right, left, down, up.
				if(rightSwiped){
					player.ForceRight();
				}
				else if(leftSwiped){
					player.ForceLeft();
				}
				else if(downSwiped){
					player.ForceDown();
				}
				else if(upSwiped){
					player.ForceUp();
				}

				// Only reaching exactly (5,2) advances to step 6.
				if(player.GetDestUvPos() == new Vector2(5,2)){
					tutorialStatus++;
					tapped = false;
				}
				break;
			case 6:
				SystemManagerSingleton.pauseFlg = true;
				msgBox.SetActive(true);
				arrow.SetActive(false);
				tutorialFinger.SetActive(false);
				msg.text = "你已经成功学会移动了呢";
				if(tapped){
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.CHEERSE);
					// Advancing waits 0.5 s, after which the coroutine sets waitFlg. waitFlg is
					// never cleared, so step 6 moves on in the first frame after it is set.
					StartCoroutine("waitIncrement",0.5f);
					tapped = false;
				}
				if(waitFlg){
					tutorialStatus++;
				}
				break;
			case 7:
				SystemManagerSingleton.pauseFlg = false;
				SystemManagerSingleton.playerPauseFlag = false;
				MoveScene("TutorialB");
				// Moves to 8, which no case matches, so MoveScene is requested only once.
				tutorialStatus++;
				break;
		}
		// Clearing after each step keeps input from one frame out of the next.
		tapped = false;
		upSwiped = false;
		downSwiped = false;
		rightSwiped = false;
		leftSwiped = false;
	}

	int PlayerInput(){
		// -1 means no input. Checks run in the order up, down, left, right, tap, and the first
		// match wins. Arrow keys count while held, but Return counts only on the frame it is
		// pressed. FixedUpdate expects the Swipe casts to equal 0 to 3 in that order.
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

	IEnumerator waitIncrement(float sec){
		yield return new WaitForSeconds(sec);
		waitFlg = true;
	}

}
