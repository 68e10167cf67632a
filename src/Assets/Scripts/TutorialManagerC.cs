/*
 * Runs a scripted tutorial as a state machine on tutorialStatus. Each frame, Update records a
 * right move, calls sequence for the current step, then advances the game timer only while
 * pauseFlg is false. Message steps wait for a tap delivered through TapAreaInterface, while play
 * steps unpause and poll the spawned knights' attack or move status. Enemies enter the enemys list
 * through EnemyInstantiate, and attacks are created through attackManager. The last step marks the
 * clear, shows the finish panel and saves a first clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garvevik;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class TutorialManagerC : MonoBehaviour  ,TapAreaInterface
{
	public GameObject canvas;
	public GameObject bg;
	public GameObject stage;
	public A_Player player;
	public Sprite bgImage;
	public Sprite stageImage;

	/// <summary>
	/// Step number, 0 to 19. Step 19 increments to 20, which matches no case, so the tutorial then
	/// idles.
	/// </summary>
	int tutorialStatus = 0;
	public GameObject msgBox;
	public GameObject colorMsg;
	public Text msg;
	/// <summary>
	/// Both flags are cleared at the end of every sequence call, so each counts only for the step
	/// active in that frame.
	/// </summary>
	bool tapped;
	bool rightSwiped;
	/// <summary>
	/// Indexed by spawn order: 0 is the knight spawned in Start, and 1 is the knight spawned in
	/// step 10.
	/// </summary>
	List<Actor> enemys = new List<Actor>();
	/// <summary>
	/// The same list is passed to every enemy and to InstantiateAP; this class never adds to it.
	/// </summary>
	List<GimickBase> gimicks = new List< GimickBase >();
	public GameObject gameFinishedPanel;
	//利用するやつ
	public GameObject enemy;
	public GameObject tutorialFinger;
	public GameObject arrow;

	public RectTransform stageRectComponent;
	public A_Player playerComponent;
	public AttackManager attackManager;
	/// <summary>
	/// Counts 30 units per second of unpaused time.
	/// </summary>
	float timer = 0.0f;
	public Animator tutorialFingerAnimator;
	InputManager inputManager;
	/// <summary>
	/// Explicit implementation, reachable only through a TapAreaInterface reference such as the one
	/// isTapped uses.
	/// </summary>
	void TapAreaInterface.TappedArea()
	{
		tapped = true;
	}

	//ゲーム周りデータ初期化
	void Awake(){
		SystemManagerSingleton.playerPauseFlag = true;
		SystemManagerSingleton.isTutorial = true;
		// Remaining-knight count shown to the player; it drops to 1 in step 8 and 0 in step 16.
		SystemManagerSingleton.EnemyNum = 2;
	}

	//敵の出現位置, 向き, 種類
	void Start(){
		bg.GetComponent< Image >().sprite = bgImage;
		stage.GetComponent< Image >().sprite = stageImage;

		// As first sibling, the background draws behind the other children of its parent.
		bg.transform.SetAsFirstSibling();

		// Becomes enemys[0]: at uv 5 facing down, so EnemyInstantiate gives it position (5, 7).
		EnemyInstantiate( enemy, 5, DIR.DOWN, ACTORTYPE.KNIGHT);
		inputManager = SystemManagerSingleton.inputManager.GetComponent<InputManager>();
	}

	//ポーズ中のアップデート
	void UpdatePause(){

	}

	//ポーズしてないときのアップデート
	void UpdateNormal(){
		// The same timer goes to attackManager and each enemy before it grows; for example, a 1/60
		// s frame adds 0.5.
		attackManager.SetTimer( timer );

		if( enemys.Count > 0 ){
			foreach( Actor a in enemys ){
				a.SetTimer( timer );
			}
		}


		timer += Time.deltaTime*30.0f;

	}

	void Update () {

		// Only a right move is recorded. Held arrow keys count, so RightArrow keeps rightSwiped
		// true each frame it is down.
		switch ( PlayerInput() ) {		//入力(線)
		case (int)DIR.RIGHT:
			rightSwiped = true;

			break;
		}
		sequence ();
		// sequence runs first, so a pause change made by a step applies to this frame's timer.
		if ( SystemManagerSingleton.pauseFlg == false ) {		//ポーズ中はupdate処理をしない
			UpdateNormal();

		}else{
			UpdatePause();
		}
	}
	void sequence(){
		// Steps 4, 5, 7, 11 and 15 poll enemy status, 14 waits for a right move, and 19 runs once.
		// The rest wait for a tap and play the button sound.
		switch (tutorialStatus) {
		case 0:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			msg.text = "好像\n骑士已经追上来了。";
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;

		case 1:
			SystemManagerSingleton.pauseFlg = true;
			msg.text = "现在正在追赶的冒险者的人数\n可以在右上角查看。 ";
			arrow.SetActive (true);
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 2:
			SystemManagerSingleton.pauseFlg = true;
			msg.text = "如果顺利避开所有冒险者的攻击， \n就算成功通关了。 ";
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 3:
			SystemManagerSingleton.pauseFlg = true;
			msg.text = "这次只要避开2个冒险者的攻击， \n就可以通关了。 ";

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 4:
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			msgBox.SetActive (false);
			arrow.SetActive (false);
			// When the first knight starts charging, its attack is created (KNIGHT, DOWN, 5, 50,
			// 20) and play continues unpaused.
			if (enemys [0].GetAttackStatus () == ATTACKSTATUS.CHARGE) {
				attackManager.InstantiateAP(ACTORTYPE.KNIGHT, DIR.DOWN, 5, 50, 20, gimicks );
				tutorialStatus++;
			}
			break;
		case 5:
			// Pauses as soon as the first knight reads CHARGE, which can be the very next frame
			// after step 4.
			if (enemys [0].GetAttackStatus () == ATTACKSTATUS.CHARGE) {
				SystemManagerSingleton.pauseFlg = true;
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 6:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			msg.text = "骑士会向着现在蓝色闪光的区域\n挥剑斩击。 \n";
			colorMsg.SetActive (true);

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 7:
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			msgBox.SetActive (false);
			colorMsg.SetActive (false);
			// Waits for the first knight to reach EXITWORK, then pauses and shows the colour
			// message again for step 8.
			if (enemys [0].GetMoveStatus () == MOVESTATUS.EXITWORK) {
				SystemManagerSingleton.pauseFlg = true;
				tutorialStatus++;
				tapped = false;
				colorMsg.SetActive (true);
			}
			break;
		case 8:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			SystemManagerSingleton.EnemyNum = 1;
			msg.text = "红色闪光的区域已经遭受攻击了。 \n";

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
				SystemManagerSingleton.pauseFlg = false;
				colorMsg.SetActive (false);
			}
			break;
		case 9:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.EnemyNum = 1;
			msg.text = "冒险者攻击之后就会离开。";

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
				SystemManagerSingleton.pauseFlg = false;
			}
			break;
		case 10:
			msgBox.SetActive (true);
			msg.text = "右上角的数字减少为1了。 \n距离通关剩下1个冒险者。 ";
			arrow.SetActive (true);
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
				// Becomes enemys[1]: at uv 4 facing right, so it starts at (-1, 4).
				EnemyInstantiate(enemy, 4, DIR.RIGHT, ACTORTYPE.KNIGHT);
			}
			break;
		case 11:
			msgBox.SetActive (false);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			arrow.SetActive (false);
			// Unlike step 4, this step pauses in the same frame the attack is created.
			if (enemys [1].GetAttackStatus () == ATTACKSTATUS.CHARGE) {
				attackManager.InstantiateAP(ACTORTYPE.KNIGHT, DIR.RIGHT, 4, 50, 20, gimicks );
				SystemManagerSingleton.pauseFlg = true;
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 12:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			SystemManagerSingleton.playerPauseFlag = true;
			msg.text = "如果原地不动\n会被骑士的攻击命中。 ";
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 13:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			SystemManagerSingleton.playerPauseFlag = true;
			msg.text = "向右移动\n躲避骑士的攻击吧！ ";
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 14:
			SystemManagerSingleton.pauseFlg = true;
			msgBox.SetActive (false);
			SystemManagerSingleton.playerPauseFlag = true;
			tutorialFinger.SetActive (true);

			// The step waits for rightSwiped either way; only the finger animation depends on
			// isSwipeReverse.
			if (SystemManagerSingleton.isSwipeReverse)
			{
				tutorialFingerAnimator.Play(Animator.StringToHash("swipeLeft"));
			}
			else
			{
				tutorialFingerAnimator.Play(Animator.StringToHash("swipeRight"));
			}
			if (rightSwiped) {
				// playerPauseFlag stays true here, so the move is applied with ForceRight.
				player.ForceRight();
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 15:
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			msgBox.SetActive (false);
			tutorialFinger.SetActive(false);
			if (enemys [1].GetMoveStatus () == MOVESTATUS.EXITWORK) {
				SystemManagerSingleton.pauseFlg = true;
				tutorialStatus++;
				tapped = false;
			}
			break;

		case 16:

			
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = true;
			SystemManagerSingleton.playerPauseFlag = true;
			// The count reaches 0 once the second knight has left.
			SystemManagerSingleton.EnemyNum = 0;
			msg.text = "成功避开冒险者的攻击了。";
			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 17:
			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			msg.text = "持续通关的话， \n其他冒险者也会陆续登场。 ";

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 18:

			msgBox.SetActive (true);
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = true;
			msg.text = "一边看清并躲避来自冒险者的攻击， \n一边向魔王之城前进吧！ ";

			if (tapped == true) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
				tutorialStatus++;
				tapped = false;
			}
			break;
		case 19:
			SystemManagerSingleton.pauseFlg = false;
			SystemManagerSingleton.playerPauseFlag = false;
			// Runs in one frame: it marks the clear, ends the tutorial flag, fades bgm_tutorial
			// over 0.1 s, plays the clear sound and shows the panel.
			SystemManagerSingleton.stageClearFlg = true;
			SystemManagerSingleton.isTutorial = false;
			SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime ( (int)BGMID.bgm_tutorial, SoundPlayer.BgmFade.Out, 0.1f );
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)SEID.se_gameclear);
			gameFinishedPanel.SetActive(true);
			msgBox.SetActive(false);
			// clearCount is saved as 1 only when it is still 0.
			if (SystemManagerSingleton.clearCount == 0) {
				SystemManagerSingleton.clearCount = 1;
				SaveDataManager.SetInt( "clearCount" , SystemManagerSingleton.clearCount );
				Garvevik.SaveDataManager.Save ();
			}
			tutorialStatus++;
			break;
		}
		// Clearing here also drops taps and right moves that arrive during play steps.
		tapped = false;
		rightSwiped = false;
	}

	/// <summary>
	/// Checks up, down, left, right, then tap, so only the first match counts. It returns a DIR
	/// value for a slide or held arrow, moveDir.tap for a tap or Return, and -1 for nothing.
	/// </summary>
	int PlayerInput() {
		int num = -1;
		if (inputManager.GetSlideDir() == (int)moveDir.up || Input.GetKey (KeyCode.UpArrow))  {
			num = (int)DIR.UP;
		} else if (inputManager.GetSlideDir() == (int)moveDir.down || Input.GetKey (KeyCode.DownArrow)) {
			num = (int)DIR.DOWN;
		}else if (inputManager.GetSlideDir() == (int)moveDir.left || Input.GetKey (KeyCode.LeftArrow)) {
			num = (int)DIR.LEFT;
		}else if (inputManager.GetSlideDir() == (int)moveDir.right || Input.GetKey (KeyCode.RightArrow)) {
			num = (int)DIR.RIGHT;
		}else if (inputManager.IsTapped() || Input.GetKeyDown (KeyCode.Return)) {
			num = (int)moveDir.tap;
		}
		return num;
	}

	IEnumerator DeathRoutine() {
		yield return new WaitForSeconds(3);
		SystemManagerSingleton.pauseFlg = false;
		gameFinishedPanel.SetActive (true);
	}

	public int GetGameStatus(){
		return 0;
	}

	/// <summary>
	/// Spawns the prefab, parents it to the stage, and gives it direction, start cell, player, the
	/// shared gimick list and type. A non-ninja starts at -1 or 7 on the axis it faces along, with
	/// uv on the other axis; a ninja starts at (uv, uv). The sibling index is set to uv.
	/// </summary>
	void EnemyInstantiate(GameObject enemy, int uv, DIR dir, ACTORTYPE type ){
		enemys.Add( ( GameObject.Instantiate( enemy ) as GameObject).GetComponent< Actor >() );
		// Sets both the transform parent and the Actor's own stored parent.
		enemys[enemys.Count -1].transform.SetParent( stageRectComponent );
		enemys[enemys.Count - 1].SetParent(stageRectComponent);
		enemys[enemys.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width,stageRectComponent.rect.height));
		enemys[enemys.Count - 1].SetDir( dir );
		if (type != ACTORTYPE.NINJA) {
			if (dir == DIR.UP) {
				enemys [enemys.Count - 1].SetNowUvPos (new Vector2 (uv, -1));
			} else if (dir == DIR.DOWN) {
				enemys [enemys.Count - 1].SetNowUvPos (new Vector2 (uv, 7));
			} else if (dir == DIR.LEFT) {
				enemys [enemys.Count - 1].SetNowUvPos (new Vector2 (7, uv));
			} else if (dir == DIR.RIGHT) {
				enemys [enemys.Count - 1].SetNowUvPos (new Vector2 (-1, uv));
			}
		} else {
			enemys [enemys.Count - 1].SetNowUvPos (new Vector2 (uv, uv));
		}
		enemys[enemys.Count -1].SetPlayerComponent( playerComponent );
		enemys[enemys.Count -1].SetGimickList( gimicks );
		enemys[enemys.Count - 1].SetActorType(type);
		//敵が上にいる場合もゲート側を上にする
		enemys[enemys.Count -1].transform.SetSiblingIndex( uv );
	}
}
