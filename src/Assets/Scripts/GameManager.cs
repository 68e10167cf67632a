/*
 * Runs one play session on a six-by-six lane grid. Start reads the selected stage from
 * SystemManagerSingleton and parses CSV TextAssets into spawn, gimmick and homing-direction lists.
 * It then instantiates the gimmicks, and the SATAN actor for stage 7/5. FixedUpdate advances the
 * frame counter timer and runs either UpdatePause, which drives the ready countdown, or the
 * UpdateNormal state machine, whose NormalStageCycle (scripted spawns) or Cycle (timed random
 * spawns) creates enemies and bombs, forwards attacks to AttackManager and destroys dead actors.
 * The enemys, gimicks and bombList lists are handed by reference to the player, the attack manager
 * and every spawned actor, so all of them see the same contents. Once gameStatus reaches END,
 * Update nudges the player one step toward its destination cell and starts DeathRoutine, which
 * saves progress and shows the finish or result panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Garvevik;

/// <summary>
/// ゲーム全体を管理する。敵キャラクターデータの中央管理・Prefabの実体化
/// </summary>
public class GameManager : MonoBehaviour
{
	#region メンバ変数
	/// <summary>
	/// Chosen anew for each timed spawn in Cycle; the matching enemy prefab is always
	/// enemy[(int)type - 2].
	/// </summary>
	ACTORTYPE		SpawnEnemyType;			//自動ENEMY用変数
	/// <summary>
	/// Advanced by deltaTime*60/2 per physics step; with a 0.02 s fixed step that is 0.6 per step,
	/// or 30 units per second. It is reset to 0 when the ready countdown ends.
	/// </summary>
	float			timer;					//時間制御用変数(pauseFlg中はストップ)
	/// <summary>
	/// Moves STAY to START when the countdown ends, then to GAMEOVER or GAMECLEAR, then to END.
	/// SetGameStatus can jump straight to any value.
	/// </summary>
	GAMESTATUS		gameStatus;				//ゲームの状態を管理する

	private int		selectStageId;			//選択ステージのID
	private int		selectStageNo;			//選択ステージの番号
	private GAMEMODE	selectMode;				//ゲーム開始時のモード等情報を保持

	/// <summary>
	/// Stored as timer truncated to int when Cycle last spawned an enemy. Together with
	/// nowSpawnTime, it gates the next spawn.
	/// </summary>
	private int			lastEnemyCreateTime;	//最後にEnemyを作った時間
	/// <summary>
	/// Starts at startWindowEnemyMax and grows only through TimeToEnemyCount in endless play.
	/// </summary>
	private int			nowWindowEnemyMax;		//現在画面上に生成されているEnemyの上限を決める
	/// <summary>
	/// Starts at spawnTimeMax and is recomputed every endless tick by TimeToEnemyCount.
	/// </summary>
	private int			nowSpawnTime;			//現在生成しているEnemyの生成インターバル
	int					score;					//score
	float				gameEndTime;			//ゲーム終了時の時間記録用
	int					itemGetTime;
    /// <summary>
    /// Set only when the SATAN actor is instantiated. UpdateNormal reads it only on stage 7/5,
    /// where Start has created it.
    /// </summary>
    Actor satanComponent = null;
    /// <summary>
    /// Guards the clear sound effect and the result music so each plays at most once, even if
    /// DeathRoutine runs again.
    /// </summary>
    bool isResultSoundPlayed = false;


	#endregion
	#region publicメンバ

	//生成先親要素
	public RectTransform		GimickParent;
	public RectTransform		EffectParent;
	/// <summary>
	/// Indexed as pareId*6 + (lane-1) by EnemyParentSet: four direction groups of six lanes. The
	/// highest index it uses is 3*6+5 = 23, so the array needs 24 entries.
	/// </summary>
	public RectTransform[]		EnemyParent;
	public RectTransform		PoleParent;
	public RectTransform		ClownParent;
	public RectTransform		SatanParent;
	public RectTransform		BombParent;
	/// <summary>
	/// POLE gimmicks use entry 6 - row. CLOWN and NINJA actors receive the whole array through
	/// SetParentSpecial.
	/// </summary>
	public RectTransform[]		SpecialParent;
	//コンポーネント参照
	public AttackManager		attackManager;

	public Image				bgImageComponent;
	public RectTransform		bgRectComponent;

	public Image				stageImageComponent;
	public RectTransform		stageRectComponent;

	public A_Player				playerComponent;
	public RectTransform		playerRectComponent;
	public Animator				playerAnimComponent;

	/// <summary>
	/// Prefab passed to EnemyInstantiate with ACTORTYPE.SATAN on stage 7/5.
	/// </summary>
	public GameObject			satanObject;

	//ENEMYのプレファブをまとめて格納する
	public GameObject[]			enemy;
	//GIMICKのプレファブをまとめて格納する
	public GameObject[]			stageGimick;
	//背景Image　UnityEditorから格納すること。
	public Sprite[]				bgImage;
	//ステージ名Image　UnityEditorから格納すること。
	public Sprite[]				stageImage;
	/// <summary>
	/// Go() is called on every paused tick while timer is between 30 and 60, and the panel is
	/// hidden at 60.
	/// </summary>
	public ReadyPanel			readyPanel;


	//ENEMYの出現を決めるTextAssetデータ。Stageごとに選択する。
	public TextAsset[]			stageText;
	//GIMICKの出現を決めるTextAsset。
	public TextAsset[]			stageGimickText;
    /// <summary>
    /// Indexed like stageText by stageNo*6 + stageId, and used instead of it when hardFlg is set.
    /// </summary>
    public TextAsset[]			stageTextHard;
    //GIMICKの出現を決めるTextAsset。
    public TextAsset[]			stageGimickTextHard;
	/// <summary>
	/// Indexed by stageNo alone, unlike the per-stage normal arrays.
	/// </summary>
	public TextAsset[]			endlessGimickText;

	/// <summary>
	/// One shared CSV of x,y,dir rows that maps a player cell to the direction homing enemies
	/// should come from.
	/// </summary>
	public TextAsset			stageHormingDir;

	//ポーズメニュー
	public GameObject			pauseMenuPanel;
	/// <summary>
	/// Shown by DeathRoutine only in endless play that is neither stage 7/5 nor stage 8/0. Every
	/// other run shows gameFinishedPanel.
	/// </summary>
	public ResultPanel			resultPanel;
    public GameObject gameFinishedPanel;
	public Text					readyStageName;
	public Text					pauseStageName;
	public Text					gameFinishStageName;
	public Text					resultStageName;

	public Button				pauseButton;

	public GameObject			tutorial;

	/// <summary>
	/// Indexed by selectStageNo. TimeToEnemyCount overwrites entries of its spawnNumIncrementTime
	/// array in place once they have been used.
	/// </summary>
	public List<EndlessSettings>	endlessSetting = new List<EndlessSettings>();
	#endregion


	#region List群

	/// <summary>
	/// Shared by reference with the player, the attack manager and each bomb. Dead bombs are
	/// removed in the cycle methods.
	/// </summary>
	List<Actor>				bombList = new List<Actor> ();
	/// <summary>
	/// Holds every spawned enemy except SATAN, which is kept in satanComponent.
	/// </summary>
	List<Actor>				enemys = new List<Actor>();				//enemyデータの格納リスト

	List<GimickBase>		gimicks = new List<GimickBase>();		//GIMICKのデータ格納リスト

	/// <summary>
	/// One entry per spawn in the stage CSV, in file order. NormalStageCycle stops scanning at the
	/// first entry whose frame is still in the future, so rows are expected to be sorted by frame.
	/// </summary>
	List<SpawnList>			spawnList = new List<SpawnList>();		//enemyデータの初期格納リスト

	List<SpawnGimick>		spawngimickList = new List<SpawnGimick> ();	//Gimick用初期格納リスト

	/// <summary>
	/// Looked up by RespawnPointHormingDir using the player's destination cell.
	/// </summary>
	List<HormingDir>		spawnHormingDirList = new List<HormingDir> ();	//ホーミング方向の格納リスト

	#endregion

	/// <summary>
	/// x only grows when an enemy is spawned. y grows once per enemy that reaches EXITWORK. Both
	/// feed the clear condition and EnemyNum.
	/// </summary>
	Vector2					spawnAndDeleteCount = new Vector2(0,0);//X=生成した敵の数 Y=画面外に出て生成役割を終えたEnemyの数

#region publicタマ
	/// <summary> /// 画面上に最初から生成されている敵の数 /// </summary>
	public int		startWindowEnemyMax = 1;
	/// <summary> /// 最大でどれだけの数、敵を画面上に出すか /// </summary>
	public int		endWindowEnemyMax = 8;
	/// <summary> /// ステージがクリアとなる時間＝終わらない時間 /// </summary>
	public int		standartStageCleartime = 1000000000;
	/// <summary> /// 最初の生成インターバル最小時間 /// </summary>
	public int		spawnTimeMin = 60;
	/// <summary> /// 最初の生成インターバル最大時間 /// </summary>
	public int		spawnTimeMax = 180;
	/// <summary> /// 一秒で増加するスコア /// </summary>
	public int		addScore = 50;
    /// <summary>
    /// Set at the top of DeathRoutine, so Update starts the coroutine and applies the player nudge
    /// only once.
    /// </summary>
    bool isDeathRoutineCalled = false;
#endregion



	#region awake
	/// <summary>
	/// Runs before Start; it resets the shared debug text and lowers CurtainUpOnAwake.flg before
	/// Start opens the curtain.
	/// </summary>
	void Awake()
	{
        SystemManagerSingleton.debugText = "GM start \n";
        CurtainUpOnAwake.flg = false;
	}
	#endregion

	/// <summary>
	/// Update and FixedUpdate return early until Start has finished building all lists.
	/// </summary>
	bool startFlg = false;
	/// <summary>
	/// Makes sure DeathRoutine increments and saves the clear or game-over counters only once.
	/// </summary>
	bool endFlg = false;

	#region start
	// Use this for initialization
	void Start ()
	{

        SystemManagerSingleton.score = 0;
        SystemManagerSingleton.EnemyNum = 0;

        // Builds the 1-based stage label. For example, stageNo 2 and stageId 4 give "STAGE 3-5",
        // or "STAGE Ex3-5" in hard mode. Other endless stages show "STAGE3-E".
        if (SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS || (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5))
        {
            readyStageName.text = "STAGE " + (SystemManagerSingleton.stageNo + 1) + "-" + (SystemManagerSingleton.stageId + 1);
            if (SystemManagerSingleton.hardFlg)
            {
                readyStageName.text = "STAGE Ex" + (SystemManagerSingleton.stageNo + 1) + "-" + (SystemManagerSingleton.stageId + 1);
            }
        }
        else
        {
            readyStageName.text = "STAGE" + (SystemManagerSingleton.stageNo + 1) + "-E";
        }
		// All four panels show the same label, so it is computed once and copied.
		pauseStageName.text = readyStageName.text;
        resultStageName.text = readyStageName.text;
        gameFinishStageName.text = readyStageName.text;

		//ラスボスの時だけエンドレスモード風の進行にしておく
		if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5){
			// Writing the shared gameMode as well makes the copy into selectMode below, and
			// DeathRoutine's later mode checks, treat this stage as ENDLESS.
			selectMode = GAMEMODE.ENDLESS;
			SystemManagerSingleton.gameMode = GAMEMODE.ENDLESS;
		}
		//与えられた情報に基づいてリストを作る
		selectStageId = SystemManagerSingleton.stageId;
		selectStageNo = SystemManagerSingleton.stageNo;
		selectMode = SystemManagerSingleton.gameMode;


		// Loaded in every mode, because both the scripted and the timed spawn paths can home on
		// the player.
		HormingDirListCSVLoad ();
		switch(selectMode)
		{
			case GAMEMODE.NORMAL:
				//ステージのenemy出現情報のCSVを読み込む
				StageLoadCSV();
				//ステージのギミック出現情報のCSVを読み込む
				StageGimickLoadCSV();
				//読み込んだギミック出現リストに格納されている分だけギミックを生成する
				if(spawngimickList.Count > 0)
				{
					foreach(SpawnGimick element in spawngimickList)
					{
						// Gimmick prefabs are indexed by type - 1. For example, type 3 uses
						// stageGimick[2] and is cast to GIMICKTYPE 3.
						StageGimickInstantiate (stageGimick[element.GetType()-1], new Vector2(element.GetUV_X(), element.GetUV_Y()), element.GetDir() ,(GIMICKTYPE)element.GetType());
					}
				}				
				break;
			case GAMEMODE.ENDLESS:
				//ギミックのCSVを読み込む
				EndlessGimickLoadCSV();
				if(spawngimickList.Count > 0)
				{
					foreach(SpawnGimick element in spawngimickList)
					{	//ギミック生成
						// Same instantiation as the normal branch, but the rows come from the
						// per-stage endless gimmick CSV.
						StageGimickInstantiate (stageGimick[element.GetType()-1], new Vector2(element.GetUV_X(), element.GetUV_Y()), element.GetDir() ,(GIMICKTYPE)element.GetType());
					}
				}
				break;
		}

		// The player receives the same list objects, so gimmicks and bombs added later are visible
		// to it without another call.
		playerComponent.SetGimickList (gimicks);
		playerComponent.SetBombList (bombList);
		//背景Imageを選択
		bgImageComponent.sprite = bgImage [selectStageNo];
		// Both sprite arrays are indexed by stage number only, so they need one entry per stage
		// number, not per stage id.
		stageImageComponent.sprite = stageImage [selectStageNo];
		nowWindowEnemyMax = startWindowEnemyMax;
		nowSpawnTime = spawnTimeMax;
		// Makes the background the first sibling so it is drawn behind the other children of its
		// parent.
		bgRectComponent.SetAsFirstSibling ();

		SystemManagerSingleton.getOveFlg = false;
		// Both counters start at the spawn row count minus one. For example, 20 rows give 19. In
		// endless play no spawn CSV is read, so the list is empty here.
		SystemManagerSingleton.EnemyNum = spawnList.Count - 1;
		SystemManagerSingleton.maxEnemyNum = spawnList.Count - 1;
		SystemManagerSingleton.ivyFlg = false;

		//状態初期化
		SystemManagerSingleton.pauseFlg = true;
		// pauseFlg true makes FixedUpdate run UpdatePause, which counts timer up from 0 for the
		// ready sequence.
		timer = 0;
		gameStatus = GAMESTATUS.STAY;
		//ラスボスを生成
		if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5){
			// Goes through the SATAN branch of EnemyInstantiate, so the actor is not added to
			// enemys. The lane 0 and DIR.NONE values are passed but not used for placement.
			EnemyInstantiate (satanObject,0,DIR.NONE,ACTORTYPE.SATAN);
		}
		CurtainUpOnAwake.OpenCurtain();
		// Set only after every list and reference above is ready, because the update loops index
		// into them.
		startFlg = true;

		// Gives the attack manager the same bomb list the player holds.
		attackManager.SetBombList (bombList);
	}
	#endregion

	#region update
	/// <summary>
	/// Refreshes the remaining-enemy count every frame and handles the END state outside the
	/// fixed-step loop.
	/// </summary>
	void Update ()
	{
		if(!startFlg)
		{
			return;
		}
		// Rows minus one minus enemies that have exited. For example, 20 rows with 5 exited gives
		// 14.
		SystemManagerSingleton.EnemyNum = spawnList.Count - 1 - ((int)spawnAndDeleteCount.y);

		if (gameStatus == GAMESTATUS.END)
		{
            // Re-asserted every frame in END so FixedUpdate stays on the paused path.
            SystemManagerSingleton.pauseFlg = true;
            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(0, SoundPlayer.BgmFade.Out, 0.2F, 0);
            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(1, SoundPlayer.BgmFade.Out, 0.2F, 0);
            if(!isDeathRoutineCalled)
            {
                // Moves the player one step toward its destination, checking x before y. Unity's
                // Vector2 != is an approximate comparison.
                if (playerComponent.GetNowUvPos() != playerComponent.GetDestUvPos())
                {
                    if (playerComponent.GetNowUvPos().x < playerComponent.GetDestUvPos().x)
                    {
                        playerComponent.ForceRight();
                    }
                    else if (playerComponent.GetNowUvPos().x > playerComponent.GetDestUvPos().x)
                    {
                        playerComponent.ForceLeft();
                    }
                    else if (playerComponent.GetNowUvPos().y < playerComponent.GetDestUvPos().y)
                    {
                        playerComponent.ForceUp();
                    }
                    else if (playerComponent.GetNowUvPos().y > playerComponent.GetDestUvPos().y)
                    {
                        playerComponent.ForceDown();
                    }
                }
                // Started by method name, so renaming DeathRoutine requires changing this string.
                StartCoroutine("DeathRoutine");
            }
		}
	}
	#endregion

	#region FixedUpdate
	void FixedUpdate()
	{
		if(!startFlg)
		{
			return;
		}
		// Gameplay advances only while unpaused. The pause path handles the ready countdown and
		// the tutorial.
		if (!SystemManagerSingleton.pauseFlg)
		{
			UpdateNormal();
		}
		else
		{
			UpdatePause();
		}
	}
	#endregion

	#region Update通常時
	/// <summary>
	/// Updateのポーズしていないときの処理
	/// </summary>
	void UpdateNormal()
	{
		switch (gameStatus)
		{
		case GAMESTATUS.START:
			// Death is checked before this tick's spawning. The spawn cycle below still runs once
			// in the same tick.
			if(playerComponent.GetNormalStatus() == NORMALSTATUS.DEAD)
			{

				// DelaySE plays a sound one second later without blocking this step.
				StartCoroutine("DelaySE");
                gameEndTime = timer;
				// LAVA deaths play a separate looping death animation.
				if(playerComponent.GetDeadStatus() == DEADSTATUS.LAVA)
				{
					playerAnimComponent.Play(Animator.StringToHash("FireDeathLoop"));
				}
				else
				{
					playerAnimComponent.Play(Animator.StringToHash("DeathLoop"));
				}
				if(selectMode == GAMEMODE.ENDLESS)
				{
					// In endless play the score is the timer value at death, truncated.
					SystemManagerSingleton.score = (int) timer;
				}

				// Leaving START here means the next tick runs one Cycle in GAMEOVER and then moves
				// to END.
				gameStatus = GAMESTATUS.GAMEOVER;
				SystemManagerSingleton.stageClearFlg = false;
			}

			if(selectMode == GAMEMODE.ENDLESS)
			{
				// Endless scoring tracks elapsed timer continuously. The difficulty curve is
				// updated before Cycle uses it.
				SystemManagerSingleton.score = (int) timer;
				TimeToEnemyCount ();
				Cycle();
			}
			else
			{
				NormalStageCycle();
			}

			// Normal mode is cleared only when all spawn rows have exited, no bombs remain and the
			// attack manager has no pending positions. For example, with 12 rows, y must reach 12.
			if(gameStatus != GAMESTATUS.GAMEOVER && ((spawnList.Count <= spawnAndDeleteCount.y) && (selectMode == GAMEMODE.NORMAL)) && ((bombList.Count <= 0) && (attackManager.GetAttackPosList().Count <= 0)))
			{
				gameStatus = GAMESTATUS.GAMECLEAR;
				SystemManagerSingleton.stageClearFlg = true;
			}

			//ラスボスの敵同士攻撃回避無効時間設定
			if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5)
			{
				// Keeps the SATAN actor's clock in step with the shared timer.
				satanComponent.SetTimer (timer);
				// SetGameStatus jumps to END and also forces stageClearFlg, so this counts as a
				// clear.
				if(gameStatus != GAMESTATUS.GAMEOVER && SystemManagerSingleton.satanHp <=0)
				{
					SetGameStatus (GAMESTATUS.END);
					SystemManagerSingleton.stageClearFlg = true;
				}
			}
			break;
		// Runs one more Cycle so attacks and dead actors are processed before END.
		case GAMESTATUS.GAMECLEAR:
			Cycle();
			gameStatus = GAMESTATUS.END;
			break;
		case GAMESTATUS.GAMEOVER:
			Cycle();
			gameStatus = GAMESTATUS.END;
			break;
		case GAMESTATUS.END:
			// END keeps cycling so effects, bombs and cleanup keep working while DeathRoutine
			// runs.
			Cycle();
			break;
		default:
			break;
		}
		// Actors receive the timer value before this tick's increment, and all of them receive the
		// same value.
		playerComponent.SetTimer (timer);
		attackManager.SetTimer (timer);
		if (enemys.Count > 0)
		{
			foreach (Actor element in enemys)
			{
				element.SetTimer (timer);
			}
		}
		// Half of 60*deltaTime. For example, a 0.02 s step adds 0.6.
		timer += (UnityEngine.Time.deltaTime * 60)/2;
	}
	#endregion

	#region UpdatePause
	/// <summary>
	/// Updateのポーズ時の処理
	/// </summary>
	void UpdatePause()
	{
		//準備時の処理
		if (gameStatus == GAMESTATUS.STAY && !SystemManagerSingleton.isTutorial)
		{
			// Timer values 30 to 60 are about one to two seconds at a 0.02 s fixed step. At 60 the
			// panel hides and play begins.
			if (timer >= 30 && timer < 60)
			{
				readyPanel.Go ();
			}
			else if (timer >= 60)
			{
				readyPanel.gameObject.SetActive (false);
				// Resetting timer makes CSV spawn frames and endless thresholds count from the
				// moment play starts.
				timer = 0;
				gameStatus = GAMESTATUS.START;
				SystemManagerSingleton.pauseFlg = false;
			}
			timer += (UnityEngine.Time.deltaTime * 60)/2;
		}
		else if (SystemManagerSingleton.isTutorial)
		{
			// In tutorial mode the countdown never advances. The tutorial object is kept active
			// instead.
			tutorial.SetActive (true);
		}
	}
	#endregion

	#region destroy
	/// <summary>
	/// 生成して残ったインスタンスを削除する
	/// </summary>
	void Destroy()
	{
		// Destroys each enemy's GameObject through Object.Destroy, then empties the list.
		if(enemys.Count > 0)
		{
			foreach (Actor element in enemys)
			{
				Destroy(element.gameObject);
			}
			enemys.Clear();
		}
	}
	#endregion
	/// <summary>
	/// Endless difficulty curve. It raises the on-screen enemy limit at thresholds and shortens or
	/// lengthens the spawn interval as timer grows.
	/// </summary>
	void TimeToEnemyCount()
	{
		for(int i=0;i < endlessSetting[selectStageNo].spawnNumIncrementTime.Length;i++)
		{
			// A threshold of 5 fires once timer passes 500. It is then set to infinity so it can
			// never fire again.
			if(endlessSetting[selectStageNo].spawnNumIncrementTime[i]*100 < timer)
			{
				nowWindowEnemyMax++;
				endlessSetting[selectStageNo].spawnNumIncrementTime[i] = float.PositiveInfinity;
			}
		}
		// Evaluates A * B^(timer/100) / C * 100. For example, A=2, B=0.9, C=1 at timer 100 gives
		// 2*0.9/1*100 = 180.
		nowSpawnTime = (int) ((endlessSetting[selectStageNo].spawnTimeCoefA * Mathf.Pow(endlessSetting[selectStageNo].spawnTimeCoefB,timer/100))/endlessSetting[selectStageNo].spawnTimeCoefC*100);
	}

	#region stageload
	#region StageLoadCSV
	/// <summary>
	/// StageCSVからenemyを生成する際に使用するアクターを決めるためのリストを作る
	/// </summary>
	void StageLoadCSV()
	{
		// Splitting on both \r and \n leaves empty strings between CRLF pairs. The empty
		// first-cell check below skips them.
		char[] splitChar1 = { '\r', '\n' };
		char[] splitChar2 = { ';' };
		string[] lines;
		if (!SystemManagerSingleton.hardFlg)
		{
			// One asset per stage. For example, stageNo 1 and stageId 2 give index 8.
			lines = stageText[selectStageNo * 6 + selectStageId ].text.Split (splitChar1);
		}
		else
		{
			lines = stageTextHard[selectStageNo * 6 + selectStageId ].text.Split (splitChar1);
		}

		foreach (string element in lines)
		{
			string[] cells = element.Split(char.Parse(","));

			if(cells[0] != string.Empty)
			{
				string	uv_str = cells[0];
				// Columns 1 to 3 hold parallel ';'-separated lists. For example, "3,1;2,4;5,30;60"
				// yields lane 3 with dir 1, type 4 at frame 30, and lane 3 with dir 2, type 5 at
				// frame 60.
				string[]	dir = cells[1].Split (splitChar2);
				string[]	type = cells[2].Split (splitChar2);
				string[]	moment = cells[3].Split (splitChar2);
				for(int i=0; i < dir.Length;i++)
				{
					// Empty direction entries, such as one after a trailing ';', are skipped. The
					// type and frame lists must be at least as long as the direction list.
					if(dir[i] != string.Empty)
					{
						spawnList.Add(new SpawnList(int.Parse(uv_str),(DIR)int.Parse(dir[i]) ,int.Parse(type[i]) ,int.Parse(moment[i])));
					}
				}
			}
		}
	}
	#endregion

	#region StageGimickLoadCSV
	/// <summary>
	/// Gimickのプレファブを生成するためのリストを作る
	/// </summary>
	void StageGimickLoadCSV()
	{
		// A null asset means the stage has no gimmicks and spawngimickList stays empty. The
		// ternary picks the same array used below.
		if((SystemManagerSingleton.hardFlg ? stageGimickTextHard : stageGimickText)[(selectStageNo * 6) + (selectStageId)] != null)
		{
			char[] splitChar = { '\r', '\n' };
			string[] lines;
			if (!SystemManagerSingleton.hardFlg)
			{
				lines = stageGimickText[selectStageNo * 6 + selectStageId ].text.Split (splitChar);
			}
			else
			{
				lines = stageGimickTextHard[selectStageNo * 6 + selectStageId ].text.Split (splitChar);
			}

			foreach (string element in lines)
			{
				string[] cells = element.Split(char.Parse(","));

				if(cells[0] != string.Empty)
				{
					string	uv_X = cells[0];
					string	uv_Y = cells[1];
					string	dir = cells[2];
					string	type = cells[3];
					// Each row is x,y,dir,type, with the type later used as a 1-based prefab
					// index.
					spawngimickList.Add(new SpawnGimick(int.Parse(uv_X),int.Parse(uv_Y),(DIR)int.Parse(dir) ,int.Parse(type)));
				}
			}
		}
	}
	#endregion

	#region EndlessGimickLoadCSV
	/// <summary>
	/// Gimickのプレファブを生成するためのリストを作る
	/// </summary>
	void EndlessGimickLoadCSV()
	{
		// A null entry leaves the stage with no gimmicks.
		if(endlessGimickText[selectStageNo] != null)
		{
			char[] splitChar = { '\r', '\n' };
			string[] lines;
			lines = endlessGimickText[selectStageNo].text.Split (splitChar);

			foreach (string element in lines)
			{
				string[] cells = element.Split(char.Parse(","));

				if(cells[0] != string.Empty)
				{
					string	uv_X = cells[0];
					string	uv_Y = cells[1];
					string	dir = cells[2];
					string	type = cells[3];
					spawngimickList.Add(new SpawnGimick(int.Parse(uv_X),int.Parse(uv_Y),(DIR)int.Parse(dir) ,int.Parse(type)));
				}
			}
		}
	}

	#endregion

	#region HormingDirListCSVLoad
	/// <summary>
	/// ホーミング方向のリストを作る
	/// </summary>
	void HormingDirListCSVLoad()
	{
		char[] splitChar = { '\r', '\n' };
		string[] lines;
		lines = stageHormingDir.text.Split (splitChar);

		foreach (string element in lines)
		{
			string[] cells = element.Split(char.Parse(","));

			if(cells[0] != string.Empty)
			{
				string	uv_X = cells[0];
				string	uv_Y = cells[1];
				string	dir = cells[2];
				// Each row maps a grid cell to a direction. Duplicate cells are kept, but lookups
				// use the first match.
				spawnHormingDirList.Add(new HormingDir(new Vector2(int.Parse(uv_X),int.Parse(uv_Y)),(DIR)int.Parse(dir)));
			}
		}
	}

	#endregion

	#endregion

	#region NormalStageCycle来NomalStageのみ
	/// <summary>
	/// 通常ステージの時のサイクル
	/// </summary>
	void NormalStageCycle()
	{
		// Scripted spawns happen only in START. The attack, bomb and cleanup work below runs in
		// every state that calls this method.
		if (gameStatus == GAMESTATUS.START)
		{
			//CSVをもとにenemyを生成し
			foreach (SpawnList element in spawnList)
			{
				// A row spawns once its frame is reached, while it is unspawned, and while fewer
				// enemies have been spawned than rows exist. SetGameStatus pushes x to 1000, which
				// stops further spawns.
				if ((element.GetFrame() <= (int)timer) && element.GetUnSpawnFlg () && (spawnList.Count > spawnAndDeleteCount.x))
				{
					// Cleared first so the row can never spawn twice.
					element.SetUnSpawnFlg (false);
					int uv = element.GetPos ();
					DIR dir = element.GetDir ();
					//リスポーン地点予測弾
					if(dir == DIR.RANDOM)
					{
						// RANDOM becomes the homing direction for the player's destination cell.
						// If no entry matches, it stays RANDOM.
						dir = RespawnPointHormingDir (dir);
					}
					// Lane 99 is replaced by the player's column for UP/DOWN or row for
					// LEFT/RIGHT. Any other direction returns 99 unchanged.
					if(uv == 99)
					{
						uv = RespawnPointHormingUv (dir,uv);
					}
					// Enemy prefabs are indexed by type - 2. For example, type 4 uses enemy[2].
					EnemyInstantiate(enemy[element.GetType()-2], uv, dir, (ACTORTYPE) element.GetType());
					spawnAndDeleteCount.x ++;
				}
				else if(element.GetFrame() > timer)
				{
					// Rows are in frame order, so the first future row ends the scan for this
					// tick.
					break;
				}
			}
		}
		//攻撃判定情報のリストを更新
		AttackEffectInstantiate();
		//爆弾生成
		BomberCreateBomb(enemy[8]);

		//画面外に出たEnemyをリストから破棄
		for (int i=enemys.Count-1; i >= 0; i--)
		{
			// Iterates backwards so RemoveAt does not skip the next element.
			if(enemys[i].GetNormalStatus() == NORMALSTATUS.DEAD)
			{
				Destroy (enemys[i].gameObject);
				enemys.RemoveAt(i);
				SystemManagerSingleton.EnemyNum = spawnList.Count - 1 - ((int)spawnAndDeleteCount.y);
			}
			else
			{
				// CountFlg makes each exiting enemy add to y exactly once, even though it stays in
				// the list until it dies.
				if ((enemys[i].GetMoveStatus() == MOVESTATUS.EXITWORK)&&(enemys[i].GetCountFlg()))
				{
					spawnAndDeleteCount.y ++;
					enemys[i].SetCountFlg (false);
				}
			}

		}
		for (int i=bombList.Count-1; i >= 0; i--)
		{
			if(bombList[i].GetNormalStatus() == NORMALSTATUS.DEAD)
			{
				Destroy (bombList[i].gameObject);
				bombList.RemoveAt(i);
			}
		}
		// Re-sends the bomb list after removals. It is the same list object.
		attackManager.SetBombList (bombList);
	}
	#endregion

	#region Cycle
	/// <summary>
	/// Gameの処理
	/// </summary>
	void Cycle()
	{
		if (gameStatus == GAMESTATUS.START)
		{
			// On stage 7/5, spawn rows are played back without counting them in
			// spawnAndDeleteCount.x.
			if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5)
			{
				//CSVをもとにenemyを生成し
				foreach (SpawnList element in spawnList)
				{
					if ((element.GetFrame() <= (int)timer) && element.GetUnSpawnFlg () && (spawnList.Count > spawnAndDeleteCount.x))
					{
						element.SetUnSpawnFlg (false);
						int uv = element.GetPos ();
						DIR dir = element.GetDir ();
						EnemyInstantiate(enemy[element.GetType()-2], uv, dir, (ACTORTYPE) element.GetType());
					}
				}
			}
			//スポーンカウントが、設定された値より低く、かつ 
			//前回のリスポーン時間が生成間隔よりも大きく、敵を設置できるとき
			if(((enemys.Count < nowWindowEnemyMax)&& (timer > lastEnemyCreateTime + nowSpawnTime)))
			{
				// Reached only when fewer enemies than nowWindowEnemyMax are alive and the
				// interval has passed. For example, lastEnemyCreateTime 300 and nowSpawnTime 120
				// allow the next spawn after timer 420.
				DIR dir = DIR.NONE;
				int randPos = 0;
				bool checkFlg = true;
				if(selectStageNo != 7)
				{
					// Stages other than 7 spawn a single type. For example, stageNo 3 gives type
					// 5, which uses enemy[3].
					SpawnEnemyType = (ACTORTYPE)(selectStageNo + 2);
				}
				else
				{
					if ((selectStageId == 5) && !SystemManagerSingleton.hardFlg)
					{
						// The random float is truncated by the int cast to choose the type value.
						SpawnEnemyType =(ACTORTYPE) (int)UnityEngine.Random.Range(2f, 6f - Mathf.Epsilon);
						//ラスボスの道8関係では太杖は出しません。こいつらは曲がってホーミングを邪魔します。
						if(SpawnEnemyType == ACTORTYPE.CLOWN)
						{
							SpawnEnemyType = ACTORTYPE.SAGE;
						}
					}
					else
					{
						// Hard mode and the other stage-7 ids draw from a wider type range.
						SpawnEnemyType =(ACTORTYPE) (int)UnityEngine.Random.Range(2f, 10f - Mathf.Epsilon);
					}
				}
				//生成地点を選び出す
				switch (SpawnEnemyType)
				{
				case ACTORTYPE.NINJA:
					// decideNinjaSpawn returns the direction in x and the encoded spawn code in y,
					// both as floats.
					Vector2 ans = decideNinjaSpawn (true);
					dir = (DIR) ans.x;
					randPos = (int) ans.y;
					break;
				case ACTORTYPE.SAGE:
					// SAGE always enters moving DOWN. Before stopHormingTime it takes the player's
					// column, and after that a random lane 1 to 6, because the int Range maximum
					// is exclusive.
					dir = DIR.DOWN;
					if(endlessSetting[selectStageNo].stopHormingTime > timer)
					{
						randPos = RespawnPointHormingUv (dir,randPos);
					}
					else
					{
						randPos = UnityEngine.Random.Range(1,7);
					}
					break;
				default:
					if(endlessSetting[selectStageNo].stopHormingTime > timer)
					{
						// Before stopHormingTime the direction and lane home on the player's
						// destination cell. After it, the direction is a random value 1 to 4 and
						// the lane a random value 1 to 6.
						dir = RespawnPointHormingDir (dir);
						randPos = RespawnPointHormingUv (dir,randPos);
					}
					else
					{
						dir = (DIR) UnityEngine.Random.Range(1,5);
						randPos = UnityEngine.Random.Range(1,7);
					}
					break;
				}

				//先に出現している敵と発射地点が重なっていないか
				//spawn作成フラグがONの間
				if((SpawnEnemyType != ACTORTYPE.SAGE) && (spawnList.Count < 24))
				{
					// Rerolls the candidate until BattingCheck passes. After ten rerolls checkFlg
					// is cleared, so nothing spawns this tick and lastEnemyCreateTime stays
					// unchanged, which lets the next tick try again.
					int i = 0;
					while(!BattingCheck (dir, randPos) )
					{
						i++;
						//spawn作成フラグ=[試行回数が10回以下かつ 
						//ninja以外の場合は、発射地点が各方向をキープできているか］
						// ninjaの場合は、発射地点が各方向をキープできているか：自分自身は除外
						//[発射地点の方向が、配置地点の方向と同一ではない
						//[発射地点の方向が、配置地点の方向と同一で、
						//かつ発射地点座標、発射方向に敵がいない]
						if(SpawnEnemyType != ACTORTYPE.NINJA)
						{
							//忍者以外ならランダム
							dir =(DIR)UnityEngine.Random.Range (1, 5);				//左右上下
							randPos =UnityEngine.Random.Range (1, 7);			//線上座標

						}
						//忍者ならちゃんと全配置場所設置可能かチェック
						else
						{

							// Rerolls for ninjas pass false, so they are always random corner
							// codes rather than homing ones.
							Vector2 ans = decideNinjaSpawn (false);
							dir = (DIR) ans.x;
							randPos = (int) ans.y;

						}

						if(i >= 10)
						{
							checkFlg = false;
							break;
						}
					}
				}


				//=============================================================================
				if(checkFlg)
				{
					EnemyInstantiate(enemy[(((int)SpawnEnemyType)-2)], randPos, dir, SpawnEnemyType);
					spawnAndDeleteCount.x ++;
					// Starts the interval for the next timed spawn.
					lastEnemyCreateTime = (int)timer;

				}

				//==============================================================================
			}
		}
		//攻撃判定情報のリストを更新
		//攻撃区分に変更があればここに諸情報を記録しておく
		AttackEffectInstantiate();
		//爆弾生成
		BomberCreateBomb(enemy[8]);

		//画面外に出たEnemyをリストから破棄
		for (int i=enemys.Count-1; i >= 0; i--)
		{
			// Same dead-actor cleanup and exit counting as in NormalStageCycle.
			if(enemys[i].GetNormalStatus() == NORMALSTATUS.DEAD)
			{
				Destroy (enemys[i].gameObject);
				enemys.RemoveAt(i);
				SystemManagerSingleton.EnemyNum = spawnList.Count - 1 - ((int)spawnAndDeleteCount.y);
			}
			else
			{
				if ((enemys[i].GetMoveStatus() == MOVESTATUS.EXITWORK)&&(enemys[i].GetCountFlg()))
				{
					spawnAndDeleteCount.y ++;
					enemys[i].SetCountFlg (false);
				}
			}

		}
		for (int i=bombList.Count-1; i >= 0; i--)
		{
			if(bombList[i].GetNormalStatus() == NORMALSTATUS.DEAD)
			{
				Destroy (bombList[i].gameObject);
				bombList.RemoveAt(i);
			}
		}
		attackManager.SetBombList (bombList);

	}
	#endregion

	#region decideNinjaSpawn
	/// <summary>
	/// Encodes a ninja spawn as corner*100 + step, where the corner is 1 to 4 and the step is 1 to
	/// 3. For example, corner 2 and step 3 give 203.
	/// </summary>
	Vector2 decideNinjaSpawn(bool forceBatting)
	{
		DIR dir = DIR.NONE;
		int randPos = 0;
		// Random placement is used once homing has stopped, or whenever the caller passes false.
		if (endlessSetting [selectStageNo].stopHormingTime < timer || !forceBatting)
		{
			int intX = UnityEngine.Random.Range (1, 5);
			int intY = UnityEngine.Random.Range (1, 4);
			randPos = (intX * 100) + intY;

			switch (intX)
			{
			case 1:	//左上
				// Random.Range(1,3) returns 1 or 2, so each of the two directions is chosen half
				// the time.
				if (UnityEngine.Random.Range (1, 3) < 2)			//右
				{
					dir = DIR.RIGHT;
				}
				else
				{
					dir = DIR.UP;
				}
				break;
			case 2:	//右上
				if (UnityEngine.Random.Range (1, 3) < 2)			//左
				{
					dir = DIR.LEFT;
				}
				else
				{
					dir = DIR.UP;
				}
				break;
			case 3:	//右下
				if (UnityEngine.Random.Range (1, 3) < 2)			//右
				{
					dir = DIR.RIGHT;
				}
				else
				{
					dir = DIR.DOWN;
				}
				break;
			case 4:	//左下
				if (UnityEngine.Random.Range (1, 3) < 2)			//左
				{
					dir = DIR.LEFT;
				}
				else
				{
					dir = DIR.DOWN;
				}
				break;
			}
		}
		else
		{
			// Homing picks a code from the quadrant of the player's destination, with the 1 to 6
			// grid split at 4. For example, a player at (2,1) gives 200 + (4 - 1) = 203 moving
			// LEFT, and a player at (5,2) gives 402 moving DOWN.
			if ((playerComponent.GetDestUvPos ().x < 4) && (playerComponent.GetDestUvPos ().y < 4))
			{
				randPos = 200 + (4 - (int)playerComponent.GetDestUvPos().y);
				dir = DIR.LEFT;
			}
			else if ((playerComponent.GetDestUvPos ().x >= 4) && (playerComponent.GetDestUvPos ().y < 4))
			{
				randPos = 400 + (int) (playerComponent.GetDestUvPos().x - 3);
				dir = DIR.DOWN;
			}
			else if ((playerComponent.GetDestUvPos ().x < 4) && (playerComponent.GetDestUvPos ().y >= 4))
			{
				randPos = 100 + (4 - (int)playerComponent.GetDestUvPos().x);
				dir = DIR.UP;
			}
			else
			{
				randPos = 300 + (int) (playerComponent.GetDestUvPos().y - 3);
				dir = DIR.RIGHT;
			}
		}

		// The enum value and the code are packed as floats, and the callers cast them back to DIR
		// and int.
		return new Vector2 ((int)dir, randPos);
	}
	#endregion

	#region RespawnPointHormingDir
	/// <summary>
	/// Returns the direction of the first entry whose cell equals the player's destination. If none
	/// matches, the input direction is returned unchanged.
	/// </summary>
	DIR RespawnPointHormingDir(DIR dir)
	{
		foreach (HormingDir element in spawnHormingDirList)
		{
			if(element.GetPos () == playerComponent.GetDestUvPos ())
			{
				dir = element.GetDir ();
				break;
			}
		}
		return dir;
	}
	#endregion

	#region RespawnPointHormingUv
	/// <summary>
	/// Vertical movers (UP/DOWN) take the player's column x, and horizontal movers take the row y.
	/// Other directions return uv as passed.
	/// </summary>
	int RespawnPointHormingUv(DIR dir,int uv)
	{
		switch(dir)
		{
		case DIR.UP:
			uv = (int)playerComponent.GetDestUvPos ().x;
			break;
		case DIR.DOWN:
			uv = (int)playerComponent.GetDestUvPos ().x;
			break;
		case DIR.LEFT:
			uv = (int)playerComponent.GetDestUvPos ().y;
			break;
		case DIR.RIGHT:
			uv = (int)playerComponent.GetDestUvPos ().y;
			break;
		default:
			break;
		}
		return uv;
	}
	#endregion

	#region BattingCheck
	//リスポーン地点がかぶらないか
	bool BattingCheck(DIR dir, int uv)
	{
		// Returns false on the first conflict. A non-ninja conflicts when it shares the
		// candidate's direction and lane. A ninja conflicts when it sits on the cell tied to the
		// candidate code, for example code 102 against a ninja at (2,2).
		foreach (Actor element in enemys)
		{
			if (element.GetActorType () != ACTORTYPE.NINJA)
			{
				if (dir == element.GetDir ())
				{
					switch (dir)
					{
					case DIR.UP:
						Vector2 eye = element.GetNowUvPos ();
						if (eye.x == uv)
						{
							return false;;
						}
						break;
					case DIR.DOWN:
						if (element.GetNowUvPos ().x == uv)
						{
							return false;
						}
						break;
					case DIR.LEFT:
						if (element.GetNowUvPos ().y == uv)
						{
							return false;
						}
						break;
					case DIR.RIGHT:
						if (element.GetNowUvPos ().y == uv)
						{
							return false;
						}
						break;
					default:
						break;
					}
				}
			}
			else
			{
				switch (uv)
				{
				case 101:
					if ((element.GetNowUvPos().x == 3) && (element.GetNowUvPos().y == 3))
					{
						return false;
					}
					break;
				case 102:
					if ((element.GetNowUvPos().x == 2) && (element.GetNowUvPos().y == 2))
					{
						return false;
					}
					break;
				case 103:
					if ((element.GetNowUvPos().x == 1) && (element.GetNowUvPos().y == 1))
					{
						return false;
					}
					break;
				case 201:
					if ((element.GetNowUvPos().x == 4) && (element.GetNowUvPos().y == 3))
					{
						return false;
					}
					break;
				case 202:
					if ((element.GetNowUvPos().x == 5) && (element.GetNowUvPos().y == 2))
					{
						return false;
					}
					break;
				case 203:
					if ((element.GetNowUvPos().x == 6) && (element.GetNowUvPos().y == 1))
					{
						return false;
					}
					break;
				case 301:
					if ((element.GetNowUvPos().x == 3) && (element.GetNowUvPos().y == 4))
					{
						return false;
					}
					break;
				case 302:
					if ((element.GetNowUvPos().x == 2) && (element.GetNowUvPos().y == 5))
					{
						return false;
					}
					break;
				case 303:
					if ((element.GetNowUvPos().x == 1) && (element.GetNowUvPos().y == 6))
					{
						return false;
					}
					break;
				case 401:
					if ((element.GetNowUvPos().x == 4) && (element.GetNowUvPos().y == 4))
					{
						return false;
					}
					break;
				case 402:
					if ((element.GetNowUvPos().x == 5) && (element.GetNowUvPos().y == 5))
					{
						return false;
					}
					break;
				case 403:
					if ((element.GetNowUvPos().x == 6) && (element.GetNowUvPos().y == 6))
					{
						return false;
					}
					break;
				}
			}
		}
		// With no enemies, or no conflicts found, the candidate is accepted.
		return true;
	}
	#endregion

	#region EnemyInstantiate
	/// <summary>
	/// enemyのプレファブを生成し、必要な初期化を行う。
	/// </summary>
	/// <param name="enemy">enemyのプレファブ。</param>
	/// <param name="uv">生成する場所どのuv座標に生成するか。</param>
	/// <param name="dir">方向向かってくる方向。</param>
	/// <param name="type">生成するプレファブの種類</param>
	void EnemyInstantiate(GameObject enemy, int uv, DIR dir, ACTORTYPE type)
	{
		// Non-SATAN actors start one cell off the 0 to 6 grid on their entry side: UP at
		// (lane,-1), DOWN at (lane,7), LEFT at (7,lane), RIGHT and NONE at (-1,lane).
		if(type != ACTORTYPE.SATAN)
		{
			enemys.Add(Instantiate(enemy).GetComponent<Actor>());
			enemys[enemys.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
			enemys[enemys.Count - 1].SetDir(dir);
			if(type!= ACTORTYPE.NINJA)
			{
				if(dir == DIR.UP)
				{
					enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv,-1));
					// The newly added actor is always the last element, so its index is Count - 1.
					EnemyParentSet(type,dir,uv,enemys.Count -1);
				}
				else if(dir == DIR.DOWN)
				{
					enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, 7));
					EnemyParentSet(type,dir,uv,enemys.Count -1);
				}
				else if(dir == DIR.LEFT)
				{
					enemys[enemys.Count - 1].SetNowUvPos(new Vector2(7,uv));
					EnemyParentSet(type,dir,uv,enemys.Count -1);
				}
				else if(dir == DIR.RIGHT)
				{
					enemys[enemys.Count - 1].SetNowUvPos(new Vector2(-1,uv));
					EnemyParentSet(type,dir,uv,enemys.Count -1);
				}
				else if(dir == DIR.NONE)
				{
					enemys[enemys.Count - 1].SetNowUvPos(new Vector2(-1,uv));
					EnemyParentSet(type,dir,uv,enemys.Count -1);
				}
			}
			else
			{
				//忍者
				enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, uv));
				// Ninjas store the spawn code as both coordinates and are parented through the
				// RIGHT branch, which routes them to SpecialParent.
				EnemyParentSet(type,DIR.RIGHT,uv,enemys.Count -1);
			}

			// Every actor gets the shared player, attack manager and gimmick list so it can act on
			// its own.
			enemys[enemys.Count - 1].SetPlayerComponent(playerComponent);
			enemys[enemys.Count - 1].SetAttackManager(attackManager);
			enemys[enemys.Count - 1].SetGimickList(gimicks);
			enemys[enemys.Count - 1].SetActorType(type);
		}
		else
		{
			// SATAN is kept outside enemys, so the cleanup loops, AttackEffectInstantiate and the
			// per-tick SetTimer loop never touch it. UpdateNormal feeds its timer separately.
			satanComponent = Instantiate(enemy).GetComponent<Actor>();
			satanComponent.transform.SetParent(SatanParent);
			satanComponent.SetParent (SatanParent);
			satanComponent.SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
			satanComponent.SetDir(dir);
			satanComponent.SetPlayerComponent(playerComponent);
			satanComponent.SetAttackManager(attackManager);
			satanComponent.SetGimickList(gimicks);
			satanComponent.SetActorType(type);
		}
	}
	#endregion

	#region StageGimickInstantiate
	void StageGimickInstantiate(GameObject gimick, Vector2 uv, DIR dir, GIMICKTYPE type)
	{
		gimicks.Add(Instantiate(gimick).GetComponent<GimickBase>());
		// Non-pole gimmicks share GimickParent. A pole in row y goes to SpecialParent[6 - y], so
		// row 2 uses index 4. A row outside 1 to 6 leaves the pole unparented.
		if(type != GIMICKTYPE.POLE)
		{
			gimicks[gimicks.Count - 1].transform.SetParent (GimickParent);
			gimicks[gimicks.Count - 1].SetParent (GimickParent);
		}
		else
		{
			switch((int)uv.y)
			{
			case 1:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[5]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[5]);
				break;
			case 2:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[4]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[4]);
				break;
			case 3:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[3]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[3]);
				break;
			case 4:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[2]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[2]);
				break;
			case 5:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[1]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[1]);
				break;
			case 6:
				gimicks[gimicks.Count - 1].transform.SetParent (SpecialParent[0]);
				gimicks[gimicks.Count - 1].SetParent (SpecialParent[0]);
				break;
			default:
				break;
			}
			// Only poles receive the attack manager.
			gimicks[gimicks.Count - 1].SetAttackManager(attackManager);
		}
		gimicks[gimicks.Count - 1].SetNowUVPos(uv);
		gimicks[gimicks.Count - 1].SetDir(dir);
		gimicks[gimicks.Count - 1].SetType(type);
	}
	#endregion

	#region AttackEffectInstantiate
	/// <summary>
	/// 攻撃判定のプレファブの生成
	/// </summary>
	void AttackEffectInstantiate()
	{
		// Turns each enemy's pending effect flag into one AttackManager request and clears the
		// flag. Bombers are left for BomberCreateBomb.
		if (enemys.Count > 0)
		{
			foreach (Actor element in enemys)
			{
				if (element.GetEffectFlg() && element.GetActorType () != ACTORTYPE.BOMBER)
				{
					if(element.GetActorType() == ACTORTYPE.NINJA)
					{
						// Ninjas pass their full grid position, while other actors pass a single
						// lane.
						attackManager.InstantiateAP (element.GetActorType (), element.GetDir (), element.GetNowUvPos (), element.GetWaitDuration (), element.GetFlashDuration (), gimicks);

						element.SetEffectFlg (false);
					}
					else
					{
						switch (element.GetDir ())
						{
						case DIR.UP:
							// UP/DOWN attacks use the column x and LEFT/RIGHT attacks use the row
							// y. Other directions leave the flag set.
							attackManager.InstantiateAP (element.GetActorType (), element.GetDir (), (int)element.GetNowUvPos ().x, element.GetWaitDuration (), element.GetFlashDuration (), gimicks);
							element.SetEffectFlg (false);
							break;
						case DIR.DOWN:
							attackManager.InstantiateAP (element.GetActorType (), element.GetDir (), (int)element.GetNowUvPos ().x, element.GetWaitDuration (), element.GetFlashDuration (), gimicks);
							element.SetEffectFlg (false);
							break;
						case DIR.LEFT:
							attackManager.InstantiateAP (element.GetActorType (), element.GetDir (), (int)element.GetNowUvPos ().y, element.GetWaitDuration (), element.GetFlashDuration (), gimicks);
							element.SetEffectFlg (false);
							break;
						case DIR.RIGHT:
							attackManager.InstantiateAP (element.GetActorType (), element.GetDir (), (int)element.GetNowUvPos ().y, element.GetWaitDuration (), element.GetFlashDuration (), gimicks);
							element.SetEffectFlg (false);
							break;
						default:
							break;
						}
					}
				}
			}
		}
	}
	#endregion

	#region GetGameStatus
	/// <summary>
	/// gameStatusの取得
	/// </summary>
	/// <returns>gameStatus</returns>
	public GAMESTATUS GetGameStatus()
	{
		return gameStatus;
	}
	#endregion

	#region GetTimer
	/// <summary>
	/// timerの取得
	/// </summary>
	/// <returns>timer</returns>
	public float GetTimer()
	{
		return timer;
	}
	#endregion

	#region DeathRoutine
	/// <summary>
	/// Saves progress, updates the clear or game-over counters once, waits, then shows the finish
	/// or result panel.
	/// </summary>
	IEnumerator DeathRoutine()
	{
        isDeathRoutineCalled = true;
        pauseButton.gameObject.SetActive(false);
        if (SystemManagerSingleton.stageClearFlg)
        {
            if (!SystemManagerSingleton.hardFlg)
            {
                // Normal clears store the highest linear stage reached. For example, stageNo 1 and
                // stageId 2 give 1*6 + 3 = 9, which is saved only if it exceeds clearCount.
                if (SystemManagerSingleton.stageNo * 6 + (SystemManagerSingleton.stageId + 1) > SystemManagerSingleton.clearCount)
                {
                    SystemManagerSingleton.clearCount = SystemManagerSingleton.stageNo * 6 + (SystemManagerSingleton.stageId + 1);
                    SaveDataManager.SetInt("clearCount", SystemManagerSingleton.clearCount);
                    SaveDataManager.Save();
                }
            }
            else
            {
                // Hard clears set a per-stage flag saved under the key id + "extraClearFlg". For
                // example, id 8 gives "8extraClearFlg".
                int id = SystemManagerSingleton.stageNo * 6 + SystemManagerSingleton.stageId;
                SystemManagerSingleton.extraClearFlg[id] = true;
                SaveDataManager.SetInt(id + "extraClearFlg", 1);
                SaveDataManager.Save();
            }
            if (!endFlg)
            {
                // Loads the stored count before incrementing so the saved value only grows by one.
                SystemManagerSingleton.LoadGameClearCount();
                SystemManagerSingleton.gameClearCount++;
                //認証オプション追加
                if (SingletonMonoBehaviour<SocialManager>.Instance.isLogin)
                {
                    // Three fixed keys are each incremented by 1, and only while SocialManager
                    // reports a login.
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("逃得快的史莱姆", 1);
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("天才史莱姆", 1);
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("传说中的史莱姆", 1);
                    SystemManagerSingleton.authClearCount++;
                }
                SystemManagerSingleton.SaveGameClearCount();
                endFlg = true;
            }
        }
        else
        {
            if (!endFlg)
            {
                SystemManagerSingleton.LoadGameOverCount();
                SystemManagerSingleton.gameOverCount++;
                //認証オプション追加
                if (SingletonMonoBehaviour<SocialManager>.Instance.isLogin)
                {
                    // Same pattern as the clear branch, with three different fixed keys and the
                    // game-over counter.
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("现在才刚开始", 1);
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("你的话一定没问", 1);
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("放弃是关键", 1);
                    SystemManagerSingleton.authOverCount++;
                }
                SystemManagerSingleton.SaveGameOverCount();
                endFlg = true;
            }
        }

        // Waits 0 s after a normal clear, 6 s after clearing stage 7/5, and 3 s after a game over.
        if (SystemManagerSingleton.stageClearFlg && !(selectStageNo == 7 && selectStageId == 5))
        {
            yield return new WaitForSeconds(0);
            
        }
        else if (SystemManagerSingleton.stageClearFlg && selectStageNo == 7 && selectStageId == 5)
        {
            yield return new WaitForSeconds(6);
        }
        else
        {
            yield return new WaitForSeconds(3);
        }

		// Non-endless play, stage 7/5 and stage 8/0 end on gameFinishedPanel. Other endless runs
		// show the result panel and its music.
		if(SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS || (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5) || (SystemManagerSingleton.stageNo == 8 && SystemManagerSingleton.stageId == 0))
		{
            if(!isResultSoundPlayed)
            {
                if(SystemManagerSingleton.stageClearFlg)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_gameclear);
                    isResultSoundPlayed = true;
                }
            }
            gameFinishedPanel.SetActive(true);
		}
		else
		{
			resultPanel.gameObject.SetActive (true);
			if (!isResultSoundPlayed)
			{
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(7, 0.01F, -1, true);
                isResultSoundPlayed = true;
                SystemManagerSingleton.debugText += "\n Resultupdate()";
				// Called only on the first pass, together with the music, so the results are
				// updated once.
				resultPanel.ResultUpdate ();
			}
			yield break;
		}
	}

	#endregion

	#region DelaySE
	/// <summary>
	/// Plays sound effect 22 one second after the player's death is detected.
	/// </summary>
	IEnumerator DelaySE()
	{

		yield return new WaitForSeconds(1f);
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(22);
	}
	#endregion

	#region OnApplicationPause
	/// <summary>
	/// Runs on both suspend and resume because pauseStatus is not read. It only acts while play is
	/// running and no pause, result or finish panel is open, and it presses the pause button so the
	/// normal pause path is used.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(!SystemManagerSingleton.pauseFlg && !resultPanel.gameObject.activeSelf && !gameFinishedPanel.gameObject.activeSelf && !pauseMenuPanel.activeSelf)
		{
            SystemManagerSingleton.debugText += "\n pauseButtonInvoke()";
            pauseButton.onClick.Invoke();
		}
	}
	#endregion

	#region BomberCreateBomb
	/// <summary>
	/// Turns a bomber's pending ATTACK effect into a bomb actor. The prefab comes in as a
	/// parameter, and the bomber's flag is cleared so one attack makes one bomb.
	/// </summary>
	void BomberCreateBomb(GameObject enemy)
	{
		foreach (Actor element in enemys)
		{
			if(element.GetActorType() == ACTORTYPE.BOMBER
				&& element.GetEffectFlg()
				&& element.GetAttackStatus() == ATTACKSTATUS.ATTACK)
			{
				bombList.Add (Instantiate(enemy).GetComponent<Actor>());
				bombList[bombList.Count - 1].transform.SetParent(BombParent);
				bombList[bombList.Count - 1].SetParent (BombParent);
				bombList[bombList.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
				bombList[bombList.Count - 1].SetDir(element.GetDir ());

				if(element.GetDir () == DIR.UP)
				{
					// Bombs start on the grid edge, at 0 or 7, rather than one cell outside like
					// the enemies.
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(element.GetNowUvPos().x,0));
				}
				else if(element.GetDir () == DIR.DOWN)
				{
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(element.GetNowUvPos().x, 7));
				}
				else if(element.GetDir () == DIR.LEFT)
				{
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(7,element.GetNowUvPos().y));
				}
				else if(element.GetDir () == DIR.RIGHT)
				{
					bombList[bombList.Count - 1].SetNowUvPos(new Vector2(0,element.GetNowUvPos().y));
				}
				bombList[bombList.Count - 1].SetPlayerComponent(playerComponent);
				bombList[bombList.Count - 1].SetGimickList(gimicks);
				bombList[bombList.Count - 1].SetActorType(ACTORTYPE.BOMB);
				bombList[bombList.Count - 1].SetAttackManager(attackManager);
				// Each bomb receives the shared bomb list it was added to.
				bombList[bombList.Count - 1].SetBombList(bombList);
				element.SetEffectFlg(false);
			}
		}
	}
	#endregion

	#region EnemyParentSet
	/// <summary>
	/// Maps direction to a parent group: RIGHT, NONE and unknown values use 0, UP uses 1, DOWN 2
	/// and LEFT 3. The index is group*6 + lane - 1, so LEFT lane 4 gives 21. CLOWN and NINJA always
	/// go to SpecialParent.
	/// </summary>
	void EnemyParentSet(ACTORTYPE type, DIR dir, int uv, int num)
	{
		int pareId = 0;
		switch(dir)
		{
		case DIR.UP:
			pareId = 1;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		case DIR.DOWN:
			pareId = 2;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		case DIR.LEFT:
			pareId = 3;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		case DIR.RIGHT:
			pareId = 0;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		case DIR.NONE:
			pareId = 0;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		case DIR.RANDOM:
			// With RANDOM, only CLOWN and NINJA are parented. Other types keep no parent.
			pareId = 0;
			switch(type)
			{
			case ACTORTYPE.CLOWN:
			case ACTORTYPE.NINJA:
				enemys[num].SetParentSpecial (SpecialParent);
				break;
			default:
				break;
			}
			break;
		default:
			pareId = 0;
			if(type != ACTORTYPE.CLOWN && type != ACTORTYPE.NINJA)
			{
				enemys[num].transform.SetParent(EnemyParent[(pareId*6) + (uv-1)]);
				enemys[num].SetParent(EnemyParent[(pareId*6) + (uv-1)]);
			}
			else
			{
				//サーカスは特殊親に
				enemys[num].SetParentSpecial (SpecialParent);
			}
			break;
		}
	}
	#endregion

	#region SetGameStatus
	/// <summary>
	/// Besides setting the state, it forces stageClearFlg and pushes both spawn counters to 1000.
	/// That satisfies the count part of the normal clear check and stops scripted spawns while the
	/// rows number fewer than 1000.
	/// </summary>
	public void SetGameStatus(GAMESTATUS status)
	{
		gameStatus = status;
		SystemManagerSingleton.stageClearFlg = true;
		spawnAndDeleteCount.x = 1000;
		spawnAndDeleteCount.y = 1000;
	}
	#endregion
}
