/*
 * Runs one tutorial stage, chosen by SystemManagerSingleton.stageNo, as a scripted demo. Start
 * lays out that stage's gimmicks, two hint panels and any first enemies. Each FixedUpdate then
 * moves the player's slime on a fixed schedule (on stage 2, from input) while enemies spawn on
 * timers. Enemies, gimmicks and bombs are made from prefabs under stageRectComponent and kept in
 * three lists. The gimmick and bomb lists are the same instances handed to the player and to
 * spawned actors, so they all see one set of objects. A timer counting thirtieths of a second is
 * pushed to the player, the attack manager and each enemy every tick, and every spawn and move
 * interval is measured against it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//---------------------------------------------------------------
// ゲームマネージャークラス
//---------------------------------------------------------------
public class A_TutorialManager : MonoBehaviour {
	// 変数
	private float timer;									// タイマー	
	/// <summary>
	/// Assigned only in Start within this class, so GetGameStatus reports START for the life of
	/// this component.
	/// </summary>
	private GAMESTATUS gameStatus;							// Gameシーンの状態
	private int selectStageId;								// 選択ステージID
	/// <summary>
	/// Indexes bgImage and stageImage in Start, so both arrays need an entry for each stage number
	/// in use; the stage switches below read SystemManagerSingleton.stageNo directly instead.
	/// </summary>
	private int selectStageNo;								// 選択ステージナンバー
	private GAMEMODE selectMode;							// 選択コースモード
	// コンポーネント
	public AttackManager attackManager;						//アタックマネージャー
	public Image bgImageComponent;							// 背景画像コンポーネント
	public RectTransform bgRectComponent;					// 背景画像コンポーネント
	public Image stageImageComponent;						// ステージ画像コンポーネント
	public RectTransform stageRectComponent;				// ステージコンポーネント
	public A_Player_Tutorial playerComponent;				// プレイヤーコンポーネント
	public RectTransform playerRectComponent;				// プレイヤーコンポーネント
	public Animator playerAnimComponent;
	// 敵、ギミック 
	public GameObject[] enemy;								// 敵      
	/// <summary>
	/// Indexed by stage number 0–7, one gimmick prefab per stage.
	/// </summary>
	public GameObject[] stageGimick;						// ギミック
	// 画像 
	public Sprite[] bgImage;								// 背景画像      
	public Sprite[] stageImage;								// ステージ画像
	/// <summary>
	/// The same list object is passed to the player and to every bomb, so bombs removed in
	/// NormalStageCycle disappear for them too.
	/// </summary>
	List<Actor> bombList = new List<Actor>();				// ボムリスト
	//**************************************************************
	// 値の宣言
	//**************************************************************
	private bool startFlg;									// ゲームが始まったかどうかのフラグ

	/// <summary>
	/// Spawned enemies in creation order; when it is empty on stages 0, 1, 2 and 5, UpdatePause
	/// spawns a replacement, so those stages always show one enemy at a time.
	/// </summary>
	List<Actor> enemys = new List<Actor>();					// 敵リスト
	List<GimickBase> gimicks = new List<GimickBase>();		// ギミックリスト
	/// <summary>
	/// Timer value at the last scripted slime move; each stage routine moves again once timer
	/// exceeds it by its gap, e.g. a gap of 30 means just over one second.
	/// </summary>
	private float lastSlimeMovedTime;
	/// <summary>
	/// Timer value at the last timed spawn; it starts at 0, so the first timed spawn waits for the
	/// full interval unless timer starts high (stage 6).
	/// </summary>
	private float lastEnemySpawned;
	/// <summary>
	/// Second, independent spawn clock, used only by stage 7 for its alternating witch/archer slot.
	/// </summary>
	private float lastEnemySpawned2;
	/// <summary>
	/// Toggles between 0 and 1 to alternate which enemy the next timed spawn uses on stages 4 and
	/// 7.
	/// </summary>
	private int lastSpawnedEnemy;

	/// <summary>
	/// Only y is changed here: it grows by one the first time each enemy reaches EXITWORK.
	/// </summary>
	Vector2 spawnAndDeleteCount = new Vector2(0, 0);		// 敵の出現数(x), 消去数(y)

	public RectTransform tutorialText1Rect;
	public Text tutorialText1Text;
	public RectTransform tutorialText1TextRect;
	public RectTransform tutorialText2Rect;
	public Text tutorialText2Text;
	public RectTransform tutorialText2TextRect;

	/// <summary>
	/// Shown and placed only on stage 6; hidden on every other stage by Start.
	/// </summary>
	public A_Player_Tutorial fakePlayer;
	/// <summary>
	/// Current step of the stage 6 script; it cycles 1, 2, 3, 0 and repeats.
	/// </summary>
	int counter;

	//---------------------------------------------------------------
	//  初期化
	//---------------------------------------------------------------
	void Start () {
		// Clears the shared score and enemy count so results left by a previous scene do not carry
		// into the tutorial.
		SystemManagerSingleton.score = 0;
		SystemManagerSingleton.EnemyNum = 0;
		selectStageId = SystemManagerSingleton.stageId;
		selectStageNo = SystemManagerSingleton.stageNo;
		selectMode = SystemManagerSingleton.gameMode;
		// Hands over the list objects themselves, so gimmicks and bombs added later are visible to
		// the player without calling these again.
		playerComponent.SetGimickList(gimicks);
		playerComponent.SetBombList(bombList);
		bgImageComponent.sprite = bgImage[selectStageNo];
		stageImageComponent.sprite = stageImage[selectStageNo];
		// Moves the background to the front of the sibling order, so it is drawn behind everything
		// else in that parent.
		bgRectComponent.SetAsFirstSibling();
		SystemManagerSingleton.getOveFlg = false;
		SystemManagerSingleton.ivyFlg = false;
		// With the pause flag set, FixedUpdate takes the UpdatePause branch, which holds the whole
		// scripted demo; UpdateNormal does nothing.
		SystemManagerSingleton.pauseFlg = true;
		timer = 0.0f;
		gameStatus = GAMESTATUS.START;
		startFlg = true;
		// Hidden by default and turned back on only in the stage 6 case below.
		fakePlayer.gameObject.SetActive(false);
		// Each case places its gimmicks, positions and sizes both hint panels, and sets their
		// text; stages with timed spawns also create their first enemies here.
		switch(SystemManagerSingleton.stageNo){
			case(0):
			StageGimickInstantiate(stageGimick[0], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.SLIP);
			tutorialText1Rect.anchoredPosition3D = new Vector3(170, 120, 0);
			tutorialText1Rect.sizeDelta = new Vector2(280, 150);
			tutorialText1Text.text = "【史莱姆地板】\n踩上去就打滑\n根本停不下来！";
			tutorialText1TextRect.anchoredPosition3D = new Vector3(0, 0, 0);
			tutorialText1TextRect.sizeDelta = new Vector2(260, 150);
			tutorialText2Rect.anchoredPosition3D = new Vector3(-200, -120, 0);
			tutorialText2Rect.sizeDelta = new Vector2(390, 90);
			tutorialText2Text.text = "【骑士】\n攻击最近的6个方格！";
			tutorialText2TextRect.sizeDelta = new Vector2(370, 90);
			break;
			case(1):
			StageGimickInstantiate(stageGimick[1], new Vector2(1, 4), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(1, 5), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(1, 6), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(2, 4), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(2, 6), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(3, 4), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(3, 5), DIR.NONE, GIMICKTYPE.SAND);
			StageGimickInstantiate(stageGimick[1], new Vector2(3, 6), DIR.NONE, GIMICKTYPE.SAND);
			tutorialText1Rect.anchoredPosition3D = new Vector3(220, 120, 0);
			tutorialText1Rect.sizeDelta = new Vector2(390, 150);
			tutorialText1Text.text = "【流砂】\n持续3秒原地不动会沉没\n游戏结束！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(370, 150);
			tutorialText2Rect.anchoredPosition3D = new Vector3(-20, -200, 0);
			tutorialText2Rect.sizeDelta = new Vector2(620, 90);
			tutorialText2Text.text = "【魔法师】\n发射向前缓慢推进的火球！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(600, 90);
			break;
			case(2):
			StageGimickInstantiate(stageGimick[2], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.IVY);
			tutorialText1Rect.anchoredPosition3D = new Vector3(210, 140, 0);
			tutorialText1Rect.sizeDelta = new Vector2(380, 150);
			tutorialText1Text.text = "【藤蔓】\n不点击3次的话\n是拔不出来的喔！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(360, 150);
			tutorialText2Rect.anchoredPosition3D = new Vector3(-100, -200, 0);
			tutorialText2Rect.sizeDelta = new Vector2(440, 90);
			tutorialText2Text.text = "【弓箭手】\n直线贯穿前方6个方格！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(420, 90);
			playerComponent.ivyFlg = true;
			break;
			case(3):
			StageGimickInstantiate(stageGimick[3], new Vector2(5, 2), DIR.LEFT, GIMICKTYPE.MOVEPANEL);
			tutorialText1Rect.anchoredPosition3D = new Vector3(272, 140, 0);
			tutorialText1Rect.sizeDelta = new Vector2(286, 150);
			tutorialText1Text.text = "【小丑】\n在地图上直线前进！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(260, 150);
			tutorialText2Rect.anchoredPosition3D = new Vector3(-95, -200, 0);
			tutorialText2Rect.sizeDelta = new Vector2(520, 90);
			tutorialText2Text.text = "【箭头】\n改变小丑的前进方向！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(500, 90);
			// The first clown appears at once; the next follows once timer passes lastEnemySpawned
			// (0) by more than 120, about four seconds.
			EnemyInstantiate(enemy[3], 5, DIR.DOWN, ACTORTYPE.CLOWN);
			break;
			case(4):
			StageGimickInstantiate(stageGimick[4], new Vector2(2, 3), DIR.NONE, GIMICKTYPE.POLE);
			StageGimickInstantiate(stageGimick[4], new Vector2(5, 3), DIR.NONE, GIMICKTYPE.POLE);
			tutorialText1Rect.anchoredPosition3D = new Vector3(-170, -130, 0);
			tutorialText1Rect.sizeDelta = new Vector2(310, 90);
			tutorialText1Text.text = "【柱子】\n阻挡敌人的攻击";
			tutorialText1Text.alignment = TextAnchor.MiddleLeft;
			tutorialText1TextRect.sizeDelta = new Vector2(290, 90);
			tutorialText2Rect.anchoredPosition3D = new Vector3(270, 140, 0);
			tutorialText2Rect.sizeDelta = new Vector2(289, 150);
			tutorialText2Text.text = "【圣骑士】\n一瞬以双手发出\n十字攻击！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(256, 150);
			EnemyInstantiate(enemy[4], 5, DIR.RIGHT, ACTORTYPE.PALADIN);
			// Raising the toggle to 1 makes the first timed paladin come from case 1 (left, row
			// 2), so sides alternate starting with the opposite one.
			lastSpawnedEnemy++;
			break;
			case(5):
			StageGimickInstantiate(stageGimick[5], new Vector2(4, 2), DIR.NONE, GIMICKTYPE.PLANT);
			// Starts the slime one column right of the herb at (4,2), where the stage 5 routine
			// walks it back and forth.
			playerComponent.ForceLocate(new Vector2(5, 2));
			tutorialText1Rect.anchoredPosition3D = new Vector3(40, -240, 0);
			tutorialText1Rect.sizeDelta = new Vector2(680, 115);
			tutorialText1Text.text = "【草药】\n倒数变成0之前要拿到草药！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(660, 115);
			tutorialText2Rect.anchoredPosition3D = new Vector3(220, 130, 0);
			tutorialText2Rect.sizeDelta = new Vector2(620, 150);
			tutorialText2Text.text = "【忍者】\n在方格中出现以手里剑攻击！ \n忍者自身无法判定击中与否。 ";
			tutorialText2TextRect.sizeDelta = new Vector2(600, 150);
			break;
			case(6):
			StageGimickInstantiate(stageGimick[6], new Vector2(3, 5), DIR.NONE, GIMICKTYPE.LAVA);
			// A second, inactive-looking slime stands in as the bomber's target while the real
			// player acts out the lava scene.
			fakePlayer.gameObject.SetActive(true);
			fakePlayer.ForceLocate(new Vector2(5, 3));
			playerComponent.ForceLocate(new Vector2(3, 6));
			tutorialText1Rect.anchoredPosition3D = new Vector3(30, -200, 0);
			tutorialText1Rect.sizeDelta = new Vector2(760, 90);
			tutorialText1Text.text = "【炸弹人】\n把炸弹投掷到史莱姆同列进行攻击！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(760, 90);
			tutorialText2Rect.anchoredPosition3D = new Vector3(200, 130, 0);
			tutorialText2Rect.sizeDelta = new Vector2(450, 90);
			tutorialText2Text.text = "【溶岩】\n一旦落下游戏结束！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(430, 90);
			// Starting at step 1 makes the script begin with the bomb setup rather than the lava
			// step.
			counter = 1;
			// With timer far ahead of lastSlimeMovedTime and lastEnemySpawned (both 0), the first
			// tick runs script step 1 and spawns a bomber at once, instead of waiting 80 and 200
			// units.
			timer = 9999;
			break;
			case(7):
			StageGimickInstantiate(stageGimick[7], new Vector2(3, 4), DIR.NONE, GIMICKTYPE.OVE);
			tutorialText1Rect.anchoredPosition3D = new Vector3(260, 120, 0);
			tutorialText1Rect.sizeDelta = new Vector2(320, 150);
			tutorialText1Text.text = "【贤者】\n瞄准史莱姆发起广域攻击！ ";
			tutorialText1TextRect.sizeDelta = new Vector2(300, 150);
			tutorialText2Rect.anchoredPosition3D = new Vector3(-130, -100, 0);
			tutorialText2Rect.sizeDelta = new Vector2(380, 150);
			tutorialText2Text.text = "【欧布】\n可以看见敌人的\n攻击范围喔！ ";
			tutorialText2TextRect.sizeDelta = new Vector2(360, 150);
			EnemyInstantiate(enemy[7], 5, DIR.DOWN, ACTORTYPE.SAGE);
			EnemyInstantiate(enemy[1], 3, DIR.LEFT, ACTORTYPE.WITCH);
			// Set to 1 so the first alternating spawn in UpdatePause is the archer, since a witch
			// was just created.
			lastSpawnedEnemy++;
			break;
			default:
			break;
		}
		

	}

	//---------------------------------------------------------------
	//  更新
	//---------------------------------------------------------------
	void Update () {
		
	}

	//---------------------------------------------------------------
	//  更新。Updateとだいたい同じ。フレームレート固定でどんな環境でも同じ動きする
	//---------------------------------------------------------------
	void FixedUpdate() {
		// Nothing runs until Start has set startFlg, so physics ticks before setup cannot touch
		// unassigned state.
		if (!startFlg) return;
		// UpdateNormal runs only when the pause flag is cleared and the tutorial flag is set;
		// otherwise, including the state Start leaves, UpdatePause runs.
		if (!SystemManagerSingleton.pauseFlg && SystemManagerSingleton.isTutorial) {
			UpdateNormal();
		} else {
			UpdatePause();
		}
	}

	//---------------------------------------------------------------
	//  通常状態のときの処理
	//---------------------------------------------------------------
	private void UpdateNormal() {

	}

	//---------------------------------------------------------------
	//  ポーズ状態のときの処理
	//---------------------------------------------------------------
	private void UpdatePause() {
		// Cleanup and effect creation come first, so enemies killed last tick are gone before the
		// empty-list check below decides on a respawn.
		NormalStageCycle();
		playerComponent.SetTimer(timer);
		attackManager.SetTimer(timer);
		if(enemys.Count > 0){
			// The loop variable reuses the list's name; inside the loop it is a single enemy,
			// while the in-expression still refers to the list field.
			foreach (Actor enemys in enemys){
				enemys.SetTimer(timer);
			}
		}else{
			// Stages 0, 1, 2 and 5 respawn only when no enemy remains; stages not listed get no
			// respawn from this switch.
			switch(SystemManagerSingleton.stageNo){
				case(0):
				EnemyInstantiate(enemy[0], 2, DIR.LEFT, ACTORTYPE.KNIGHT);
				break;
				case(1):
				EnemyInstantiate(enemy[1], 2, DIR.LEFT, ACTORTYPE.WITCH);
				break;	
				case(2):
				EnemyInstantiate(enemy[2], 2, DIR.LEFT, ACTORTYPE.ARCHER);
				break;				
				case(5):
				// For the ninja, EnemyInstantiate uses the single uv for both coordinates, so 302
				// becomes (302,302).
				EnemyInstantiate(enemy[5], 302, DIR.DOWN, ACTORTYPE.NINJA);
				break;				
			}
		}
		if(SystemManagerSingleton.stageNo == 3){
			// Every 120 units (about 4 s) a new clown enters, facing down, in column 5.
			if(timer - lastEnemySpawned > 120){
				EnemyInstantiate(enemy[3], 5, DIR.DOWN, ACTORTYPE.CLOWN);
				lastEnemySpawned = timer;
			}
		}else if(SystemManagerSingleton.stageNo == 4){
			// Every 90 units (3 s) a paladin spawns: case 0 faces right in row 5 and sets the
			// toggle to 1, case 1 faces left in row 2 and sets it back to 0.
			if(timer - lastEnemySpawned > 90){
				switch(lastSpawnedEnemy){
					case(0):
					EnemyInstantiate(enemy[4], 5, DIR.RIGHT, ACTORTYPE.PALADIN);
					lastSpawnedEnemy++;
					break;
					case(1):
					EnemyInstantiate(enemy[4], 2, DIR.LEFT, ACTORTYPE.PALADIN);
					lastSpawnedEnemy--;
					break;
				}
				lastEnemySpawned = timer;
			}
		}else if(SystemManagerSingleton.stageNo == 6){
			// A bomber every 200 units; stage 6's starting timer of 9999 makes the first one
			// immediate.
			if(timer - lastEnemySpawned > 200){
				EnemyInstantiate(enemy[6], 2, DIR.LEFT, ACTORTYPE.BOMBER);
				lastEnemySpawned = timer;
			}
		}else if(SystemManagerSingleton.stageNo == 7){
			// Sages come every 180 units on the main clock; the witch/archer alternation runs on
			// its own 90-unit clock, so both can fire in the same tick.
			if(timer - lastEnemySpawned > 180){
				EnemyInstantiate(enemy[7], 5, DIR.DOWN, ACTORTYPE.SAGE);
				lastEnemySpawned = timer;
			}
			if(timer - lastEnemySpawned2 > 90){
				switch(lastSpawnedEnemy){
					case(0):
					EnemyInstantiate(enemy[1], 3, DIR.LEFT, ACTORTYPE.WITCH);
					lastSpawnedEnemy++;
					break;
					case(1):
					EnemyInstantiate(enemy[2], 1, DIR.LEFT, ACTORTYPE.ARCHER);
					lastSpawnedEnemy--;
					break;
				}
				lastEnemySpawned2 = timer;
			}
		}
		// In FixedUpdate Time.deltaTime is the fixed step, so timer grows by 30 per second
		// whatever the frame rate; at a 0.02 s step each tick adds 0.6.
		timer += Time.deltaTime * 30;
		switch(SystemManagerSingleton.stageNo){
			case(0):
			ForestSlime();
			break;
			case(1):
			DesertSlime();
			break;
			case(2):
			// When the ivy flag is clear and the slime stands on the ivy cell (2,5), input moves
			// it one step; a tap (4) or no input (-1) matches no case and does nothing.
			if(!playerComponent.ivyFlg){
				if(playerComponent.GetNowUvPos() == new Vector2(2,5)){
					switch(PlayerInput()){
						case(0):
						playerComponent.ForceUp();
						lastSlimeMovedTime = timer;
						break;
						case(1):
						playerComponent.ForceDown();
						lastSlimeMovedTime = timer;
						break;
						case(2):
						playerComponent.ForceLeft();
						lastSlimeMovedTime = timer;
						break;
						case(3):
						playerComponent.ForceRight();
						lastSlimeMovedTime = timer;
						break;
					}
				}				
			}else{
				// While the ivy flag is set, a slime on any of the four cells next to (2,5) is
				// moved back toward it once more than 30 units have passed since the last input
				// move.
				if(timer - lastSlimeMovedTime > 30){
					if(playerComponent.GetNowUvPos() == new Vector2(2,6)){ 
						playerComponent.ForceDown();
					}else if(playerComponent.GetNowUvPos() == new Vector2(2,4)){ 
						playerComponent.ForceUp();
					}else if(playerComponent.GetNowUvPos() == new Vector2(1,5)){ 
						playerComponent.ForceRight();
					}else if(playerComponent.GetNowUvPos() == new Vector2(3,5)){ 
						playerComponent.ForceLeft();
					}
				}
			}
			break;
			case(5):
			// Trace: the slime starts at x=5, so after 100 units it steps left onto the herb at
			// x=4; about 40 units later the x==4 branch steps it right again, and the cycle
			// repeats.
			if(timer - lastSlimeMovedTime > 40){
				if(playerComponent.GetNowUvPos().x == 4){
					playerComponent.ForceRight();
					lastSlimeMovedTime = timer;
				}else if(timer - lastSlimeMovedTime > 100){
					playerComponent.ForceLeft();	
					lastSlimeMovedTime = timer;
				}
			}
			break;
			case(6):
			// Every 80 units one step of the lava script runs: 1 places the slime at (1,5) with a
			// bomb at (2,5), 2 moves it right, 3 resets it to (3,6), and 0 moves it down.
			if(timer - lastSlimeMovedTime > 80){
				switch(counter){
					case(0):
					playerComponent.ForceDown();
					break;
					case(1):
					playerComponent.ForceLocate(new Vector2(1, 5));
					CreateBomb(new Vector2(2, 5));
					playerAnimComponent.Play(Animator.StringToHash ("DownStay"));
					tutorialText2Text.text = "【溶岩】\n把炸弹推下去吧！" ;
					break;
					case(2):
					playerComponent.ForceRight();
					break;
					case(3):
					playerComponent.ForceLocate(new Vector2(3, 6));
					tutorialText2Text.text = "【溶岩】\n一旦落下游戏结束！ " ;
					playerAnimComponent.Play(Animator.StringToHash ("DownStay"));
					// Set to -1 so the counter++ below lands on 0, which starts the next pass with
					// the downward step.
					counter=-1;
					break;
					default:
					break;
				}
				counter++;
				lastSlimeMovedTime = timer;
			}
			// Checked every tick, not just on script steps, so the death animation keeps being
			// requested while the slime stands on (3,5), the cell where Start placed the lava.
			if(playerComponent.GetNowUvPos() == new Vector2(3, 5)){ 
				playerAnimComponent.Play(Animator.StringToHash ("FireDeathLoop"));
			}
			break;
			case(7):
			// Every 80 units the slime steps around the four cells with x 2–3 and y 4–5: (3,5)
			// left, (2,5) down, (2,4) right, (3,4) up.
			if(timer - lastSlimeMovedTime > 80){
				if(playerComponent.GetNowUvPos().x == 3 && playerComponent.GetNowUvPos().y == 5){ 
					playerComponent.ForceLeft();
				}else if(playerComponent.GetNowUvPos().x == 3 && playerComponent.GetNowUvPos().y == 4){ 
					playerComponent.ForceUp();
				}else if(playerComponent.GetNowUvPos().x == 2 && playerComponent.GetNowUvPos().y == 4){ 
					playerComponent.ForceRight();
				}else if(playerComponent.GetNowUvPos().x == 2 && playerComponent.GetNowUvPos().y == 5){ 
					playerComponent.ForceDown();
				}
				// The move time is updated even when the slime is on none of the four cells, so an
				// off-path slime is simply left in place.
				lastSlimeMovedTime = timer;
			}
			break;
		}
	}

	//---------------------------------------------------------------
	//  敵を消滅させる関数
	//---------------------------------------------------------------
	private void Destroy() {
		//現在存在している敵を削除
		if (enemys.Count > 0) {
			// With one argument this call binds to UnityEngine.Object.Destroy, not to this
			// parameterless method.
			foreach (Actor enemy in enemys) {
				Destroy(enemy.gameObject);
			}
			// Clearing after the loop keeps the list unchanged while foreach is walking it.
			enemys.Clear();
		}
	}

	//---------------------------------------------------------------
	//  敵周期管理
	//---------------------------------------------------------------
	private void NormalStageCycle () {
		/* 攻撃エフェクト生成 */
		AttackEffectInstantiate();

		// ボムクリエイト
		BomberCreateBomb(enemy[8]);
		//倒された敵を削除
		for (int i = enemys.Count - 1; 0 <= i; i--) {
			// The loop runs from the end so RemoveAt does not shift elements that have not been
			// checked yet.
			if (enemys[i].GetNormalStatus() == NORMALSTATUS.DEAD) {
				Destroy(enemys[i].gameObject);
				enemys.RemoveAt(i);
			}else if(enemys[i].GetMoveStatus() == MOVESTATUS.EXITWORK && enemys[i].GetCountFlg()) {
				spawnAndDeleteCount.y++;
				enemys[i].SetCountFlg(false);
			}
		}
		//起爆したボムを削除
		for (int i = bombList.Count - 1; 0 <= i; i--) {
			if (bombList[i].GetNormalStatus() == NORMALSTATUS.DEAD) {
				Destroy(bombList[i].gameObject);
				bombList.RemoveAt(i);
			}
		}
	}


	//---------------------------------------------------------------
	//	リスポーン地点を決定する関数
	//---------------------------------------------------------------
	private int RespawnPointHormingUv(DIR dir, int uv) {
		// Picks the lane that lines up with the player's destination cell: its column for vertical
		// directions and its row for horizontal ones; DIR.NONE returns the uv passed in unchanged.
		switch (dir)
		{
			case DIR.UP:
				uv = (int)playerComponent.GetDestUvPos().x;
				break;
			case DIR.DOWN:
				uv = (int)playerComponent.GetDestUvPos().x;
				break;
			case DIR.LEFT:
				uv = (int)playerComponent.GetDestUvPos().y;
				break;
			case DIR.RIGHT:
				uv = (int)playerComponent.GetDestUvPos().y;
				break;
			default:
				break;
		}

		return uv;
	}

	//---------------------------------------------------------------
	//  敵を出現させる関数
	//---------------------------------------------------------------
	void EnemyInstantiate(GameObject enemy, int uv, DIR dir, ACTORTYPE type) {
		// Every setup call below goes through the last element, so the new enemy must be appended
		// first.
		enemys.Add(Instantiate(enemy).GetComponent<Actor>());
		enemys[enemys.Count - 1].transform.SetParent(stageRectComponent);
		enemys[enemys.Count - 1].SetParent(stageRectComponent);
		enemys[enemys.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
		enemys[enemys.Count - 1].SetDir(dir);
		//リスポーン地点をセット
		if(type != ACTORTYPE.NINJA){
			if (dir == DIR.UP) {
				enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, -1));
			} else if (dir == DIR.DOWN) {
				enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, 7));
			} else if (dir == DIR.LEFT) {
				enemys[enemys.Count - 1].SetNowUvPos(new Vector2(7, uv));
			} else if (dir == DIR.RIGHT) {
				enemys[enemys.Count - 1].SetNowUvPos(new Vector2(-1, uv));
			}
		}else{
			enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, uv));
		}
		enemys[enemys.Count - 1].SetPlayerComponent(playerComponent);
		enemys[enemys.Count - 1].SetGimickList(gimicks);
		// The enemy's draw order among the stage's children is then set from uv, so enemies in
		// lower lanes sit lower in the sibling order.
		enemys[enemys.Count - 1].SetActorType(type);

		//敵を最下層に
		enemys[enemys.Count - 1].transform.SetSiblingIndex(uv);
	}

	//---------------------------------------------------------------
	//  ステージギミックを生成する関数
	//---------------------------------------------------------------
	void StageGimickInstantiate(GameObject gimick, Vector2 uv, DIR dir, GIMICKTYPE type) {
		// Gimmicks take the exact cell given and are moved to the end of the sibling order,
		// drawing over what was already under the stage.
		gimicks.Add(Instantiate(gimick).GetComponent<GimickBase>());
		gimicks[gimicks.Count - 1].transform.SetParent(stageRectComponent);
		gimicks[gimicks.Count - 1].SetParent(stageRectComponent);
		gimicks[gimicks.Count - 1].SetNowUVPos(uv);
		gimicks[gimicks.Count - 1].SetDir(dir);
		gimicks[gimicks.Count - 1].SetType(type);
		gimicks[gimicks.Count - 1].transform.SetAsLastSibling();
		gimicks[gimicks.Count - 1].SetAttackManager(attackManager);
	}

	//---------------------------------------------------------------
	//	攻撃エフェクトを生成する関数
	//---------------------------------------------------------------
	void AttackEffectInstantiate() {
		// Each enemy that raised its effect flag, other than bombers (handled by
		// BomberCreateBomb), gets one attack effect, and the flag is cleared so it is not made
		// again next tick.
		if (enemys.Count > 0) {
			foreach (Actor enemys in enemys) {
				if (enemys.GetEffectFlg() && enemys.GetActorType() != ACTORTYPE.BOMBER) {
					// A ninja's effect is placed by its full cell, while other enemies pass only
					// their lane: x for vertical facing, y for horizontal facing; for DIR.NONE the
					// flag stays set.
					if (enemys.GetActorType() == ACTORTYPE.NINJA) {
						attackManager.InstantiateAP(enemys.GetActorType(), enemys.GetDir(), enemys.GetNowUvPos(), enemys.GetWaitDuration(), enemys.GetFlashDuration(),
						gimicks);
						enemys.SetEffectFlg(false);
					}else{
						switch (enemys.GetDir()) {
							case DIR.UP:
								attackManager.InstantiateAP(enemys.GetActorType(), enemys.GetDir(), (int)enemys.GetNowUvPos().x, enemys.GetWaitDuration(), enemys.GetFlashDuration(),
								gimicks);
								enemys.SetEffectFlg(false);
								break;
							case DIR.DOWN:
								attackManager.InstantiateAP(enemys.GetActorType(), enemys.GetDir(), (int)enemys.GetNowUvPos().x, enemys.GetWaitDuration(), enemys.GetFlashDuration(),
								gimicks);
								enemys.SetEffectFlg(false);
								break;
							case DIR.LEFT:
								attackManager.InstantiateAP(enemys.GetActorType(), enemys.GetDir(), (int)enemys.GetNowUvPos().y, enemys.GetWaitDuration(), enemys.GetFlashDuration(),
								gimicks);
								enemys.SetEffectFlg(false);
								break;
							case DIR.RIGHT:
								attackManager.InstantiateAP(enemys.GetActorType(), enemys.GetDir(), (int)enemys.GetNowUvPos().y, enemys.GetWaitDuration(), enemys.GetFlashDuration(),
								gimicks);
								enemys.SetEffectFlg(false);
								break;
							default:
								break;
						}
					}
				}
			}
		}
	}

	//---------------------------------------------------------------
	//  ゲームステータスを返す関数
	//---------------------------------------------------------------
	public GAMESTATUS GetGameStatus() {
		return gameStatus;
	}

	//---------------------------------------------------------------
	//  タイマーを返す関数
	//---------------------------------------------------------------
	public float GetTimer() {
		// Read by other objects so they follow the same thirtieth-of-a-second clock used here.
		return timer;
	}

	/// <summary>
	/// Waits one second before playing sound 22.
	/// </summary>
	IEnumerator DelaySE() {
        yield return new WaitForSeconds(1f);

		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(22);
    }

	//---------------------------------------------------------------
	//	ボムクリエイト
	//---------------------------------------------------------------
	void BomberCreateBomb(GameObject enemy) {
		// A bomber that has its effect flag set while in ATTACK status throws one bomb, and its
		// flag is then cleared, so each attack yields exactly one bomb.
		foreach (Actor enemys in enemys) {
			if ( enemys.GetActorType() == ACTORTYPE.BOMBER &&  enemys.GetEffectFlg() && enemys.GetAttackStatus() == ATTACKSTATUS.ATTACK) {
				bombList.Add(Instantiate(enemy).GetComponent<Actor>());
				bombList[bombList.Count - 1].transform.SetParent(stageRectComponent);
				bombList[bombList.Count - 1].SetParent(stageRectComponent);
				bombList[bombList.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
				bombList[bombList.Count - 1].SetDir(enemys.GetDir());
				// The bomb starts on the board edge in the bomber's lane: UP at y 0, DOWN at y 7,
				// LEFT at x 7, RIGHT at x 0.
				if (enemys.GetDir() == DIR.UP) {
						bombList[bombList.Count - 1].SetNowUvPos(new Vector2(enemys.GetNowUvPos().x, 0));
				} else if (enemys.GetDir() == DIR.DOWN) {
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(enemys.GetNowUvPos().x, 7));
				} else if (enemys.GetDir() == DIR.LEFT) {
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(7, enemys.GetNowUvPos().y));
				} else if (enemys.GetDir() == DIR.RIGHT) {
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(0, enemys.GetNowUvPos().y));
				}
				bombList[bombList.Count - 1].SetPlayerComponent(playerComponent);
				bombList[bombList.Count - 1].SetGimickList(gimicks);
				bombList[bombList.Count - 1].SetActorType(ACTORTYPE.BOMB);
				bombList[bombList.Count - 1].SetAttackManager(attackManager);
				bombList[bombList.Count - 1].SetBombList(bombList);
				//敵を最下層に
				bombList[bombList.Count - 1].transform.SetSiblingIndex(playerRectComponent.GetSiblingIndex()-1);
				enemys.SetEffectFlg(false);
			}
		}
	}

	//---------------------------------------------------------------
	//  チュートリアルの森スライム
	//---------------------------------------------------------------
	public void ForestSlime() {
        // Every 30 units the slime makes two same-direction moves: right twice from column 1,
        // otherwise left twice, so it swings across the slip cell between its two end points.
        if (timer - lastSlimeMovedTime > 30) {
            if(playerComponent.GetNowUvPos().x == 1) {
				playerComponent.ForceRight();
				playerComponent.ForceRight();
			} else {
				playerComponent.ForceLeft();
				playerComponent.ForceLeft();
			}
            lastSlimeMovedTime = timer;
        }
	}

	//---------------------------------------------------------------
	//  チュートリアルの砂漠スライム
	//---------------------------------------------------------------
	public void DesertSlime() {
        // Like ForestSlime but slower and one step at a time: every 80 units one move right from
        // column 1, else one move left.
        if (timer - lastSlimeMovedTime > 80) {
            if(playerComponent.GetNowUvPos().x == 1) {
				playerComponent.ForceRight();
			} else {
				playerComponent.ForceLeft();
			}
            lastSlimeMovedTime = timer;
        }
	}

	//---------------------------------------------------------------
	//  ボムクリエイト
	//---------------------------------------------------------------
	void CreateBomb(Vector2 uv) {
		// Makes a stationary bomb (DIR.NONE) at an exact cell, wired like a thrown one, so stage 6
		// can show pushing a bomb without waiting for a bomber.
		bombList.Add(Instantiate(enemy[8]).GetComponent<Actor>());
		bombList[bombList.Count - 1].transform.SetParent(stageRectComponent);
		bombList[bombList.Count - 1].SetParent(stageRectComponent);
		bombList[bombList.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
		bombList[bombList.Count - 1].SetDir(DIR.NONE);
		bombList[bombList.Count - 1].SetNowUvPos(uv);
		bombList[bombList.Count - 1].SetPlayerComponent(playerComponent);
		bombList[bombList.Count - 1].SetGimickList(gimicks);
		bombList[bombList.Count - 1].SetActorType(ACTORTYPE.BOMB);
		bombList[bombList.Count - 1].SetAttackManager(attackManager);
		bombList[bombList.Count - 1].SetBombList(bombList);
		//敵を最下層に
		bombList[bombList.Count - 1].transform.SetSiblingIndex(playerRectComponent.GetSiblingIndex()-1);
	}

	//---------------------------------------------------------------
	//  プレイヤー入力
	//---------------------------------------------------------------
	int PlayerInput() {
		// Returns 0 up, 1 down, 2 left, 3 right, 4 tap or Return, and -1 for no input; checks run
		// in that order, so a swipe or arrow key wins over a tap.
		int dir = -1;
		  if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 0|| Input.GetKey(KeyCode.UpArrow)){
			  dir = 0;
		  } else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 1|| Input.GetKey(KeyCode.DownArrow)){
			  dir = 1;
		  } else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 2|| Input.GetKey(KeyCode.LeftArrow)){
			  dir = 2;
		  } else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 3|| Input.GetKey(KeyCode.RightArrow)){
			  dir = 3;
		  } else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().IsTapped() || Input.GetKeyDown(KeyCode.Return)) {
			  dir = 4;
		  }
		  return dir;
	  }
}
