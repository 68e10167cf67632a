/*
 * Holds game-wide state in static fields and owns one persistent manager object. Awake keeps only
 * the singleton instance alive across scene loads. It then runs Init, which reads the user ID and,
 * while inputManagerFlg is true, clones the InputManager prefab and builds the achievement and
 * leaderboard lookup tables. After Init, Awake restores settings and per-stage clear flags from
 * SaveDataManager. Other scripts read and write the static fields directly. The instance methods
 * turn readable keys into platform IDs before reporting to SocialManager or Social. The clear and
 * game-over counters are persisted only through the explicit Save and Load pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections;
using System.Collections.Generic;
using Garvevik;

/// <summary>
/// ゲーム全体の変数を管理するクラス
/// </summary>
public class SystemManagerSingleton : SingletonMonoBehaviour<SystemManagerSingleton>
{
	//true:ゲーム中
	public static bool pauseFlg = false;
	//true：プレイヤー静止状態ofタイトル（ゲーム起動画面
	public static bool playerPauseFlag = false;
	//true：起動
	public static bool bgmFlg = true;
	/// <summary>
	/// Like bgmFlg, this defaults to true and is overwritten from save data in Awake.
	/// </summary>
	public static bool seFlg = true;
	//フリック入力の逆転フラグ
	public static bool isSwipeReverse;

	//暫定
	//用意しているステージ
	public static bool inputManagerFlg = true;

	//現在遊んでいるステージ段階
	public static int stageNo = 0;

	//現在遊んでいるステージ番号
	public static int stageId = 0;

	//現在遊んでいるゲームモード
	public static GAMEMODE gameMode = GAMEMODE.NORMAL;

	//クリアフラグ
	public static bool stageClearFlg = false;

	//ステージスコア
	public static int score = 0;

	//GameOverの画面にしているフラグ
	public static bool getOveFlg = false;

	//チュートリアルステージのフラグ
	public static bool isTutorial = false;

	//Inputの入力コード
	public static GameObject inputManager;
	/// <summary>
	/// This prefab is cloned by Init, so it must be assigned in the inspector before the first
	/// Awake.
	/// </summary>
	public GameObject InputManagerPrefab;
	/// <summary>
	/// Copied from SaveDataManager.user_id on every Init call. Awake sends a conversion only when
	/// this value is non-empty.
	/// </summary>
	public static string userID;
	/// <summary>
	/// Cached from the cloned prefab in Init, and stays null until Init has taken its first-time
	/// branch.
	/// </summary>
	public static InputManager inputManagerComponent;

	//最大敵出現数
	public static int maxEnemyNum = 0;
	//現在の敵出現数
	public static int EnemyNum = 0;
	//ツタ使用フラチ
	public static bool ivyFlg = false;
	//ツタ使用可能回数初期値
	public static int defaultIvyCount = 3;
	//ツタ使用可能回数
	public static int ivyCount = 0;
	//最後の章の少女のヒットポイント
	public static int satanHp = 30;
	//true：クリックされてる
	public static bool clickFlg = false;

	/// <summary>
	/// Loaded from the key "clearCount" in Awake. PushScheduler divides it by 6 to choose a
	/// notification set, and picks at random once it reaches 48.
	/// </summary>
	public static int clearCount = 0;

	public static bool recFlg = false;

	/* 実績解除内容一覧(今回のゲームに沿っていません)
	 * 
	 * [KEY]   　　　　　　　　　　　　　：[実績名]
	 * 欢迎来到Dortedor 　　　　　　　　　：暂停
	 * 欢迎来到Choget　　　　　　　　　　：屈辱的呼吸
	 * 突然 变成了 史莱姆！　　　　　　　：牡牛
	 * 盛气凌人的大姐　　　　　　　　　　：针
	 * 所谓真正的狩猎　　　　　　　　　　：湿漉漉的沉默
	 * 走过路过不要错过　　　　　　　　　：意外的不幸
	 * 久违的那家伙　　　　　　　　　　　：针拥簇垫
	 * 魔王　　　　　　　　　　　　　　　：嗬嗬
	 * 要打吗？　　　　　　　　　　　　　：骑士（以上两个都是初期）
	 * 贤者的解闷消遣　　　　　　　　　　：魔女
	 * 魔王的实力弱得令人意外 　　　　　 ：弓箭手
	 * 骑士只是小意思 　　　　　　　　　 ：小丑
	 * 大姐头能说会道　　　　　　　　　　：圣骑士
	 * 真正的狩猎到底是什么呢　　　　　　：忍者
	 * 狂欢不会结束　　　　　　　　　　　：炸弹人
	 * 否定神之制裁　　　　　　　　　　　：贤者
	 * 戏弄忍者　　　　　　　　　　　　　：魔王
	 * 逃跑专业户　　　　　　　　　　　　：逃脱初级（以上两个都是通关）
	 * 逃跑传说　　　　　　　　　　　　　：逃脱战士（优秀）
	 * 逃得快的史莱姆　　　　　　　　　　：战士在右侧
	 * 天才史莱姆　　　　　　　　　　　　：战士在左侧
	 * 传说中的史莱姆　　　　　　　　　　：无原因的结仇
	 * 现在才刚开始　　　　　　　　　　　：最初的献身
	 * 你的话一定没问　　　　　　　　　　：逃脱大师（用逃窜通过所有关卡）
	 * 放弃是关键　　　　　　　　　　　　：圣骑士狂热
	 * 喃喃自语的史莱姆　　　　　　　　　：抽泣
	 * 分享史莱姆　　　　　　　　　　　　：无色彩闪避游戏
	 * 威胁的反射神经　　　　　　　　　　：无猎兔犬
	 * 突破常识的指法　　　　　　　　　　：无链条　
	 *
	 * 媲美拳击手的动态视力　　　　　　　：闪避游戏初级（閃避游戏中级）
	 * 闪避能力强　　　　　　　　　　　　：闪避游戏
	 * 闪避游戏界新星　　　　　　　　　　：闪避游戏中级（闪避游戏中级）
	 * 闪避游戏界先锋　　　　　　　　　　：闪避游戏高手（闪避游戏高手）
	 * 职业・闪避游戏玩家　　　　　　　　：闪避游戏专家（闪避游戏专家）
	 * 闪避游戏　　　　　　　　　　　　　：闪避游戏大师（闪避游戏大师
	 * 闪避游戏　　　　　　　　　　　　　：闪避游戏权威
	 */
	private Dictionary<string, string> actualList;

	/* リーダーボードの解除内容(今回のゲームには合わせていません)
	 * leaderboard1：最高速クリアタイム
	 * leaderboard2：最高速クリアタイム（ケモミミ魔王）
	 * leaderboard3：最高速クリアタイム（スライム城）
	 * leaderboard4：最高速クリアタイム（道化城）
	 * leaderboard5：最高速クリアタイム（ヘル）
	 * leaderboard6：最高速クリアタイム（忍者城）
	 * leaderboard7：最高速クリアタイム（イビルアイ）
	 * leaderboard8：最高速クリアタイム（魔女城）
	 */
	public Dictionary<string, string> leaderBoardList;

	//attachStageSelectBg用の座標
	public static Vector3 stageSelectBgPosition;

	//その章でクリアしたかどうかのフラグ（1つでも取ったらtrue）
	public static bool[] extraClearFlg = new bool[48];

	//全アイテム使用クリア時に立つフラグ
	public static bool hardFlg = false;

	//パラディンを探すときのフラグ
	public static bool paladinFlg = false;

	//パラディンが姿を消しているときのフラグ。
	public static bool InvisibleMode = false;

	/// <summary>
	/// gameClearCount and authClearCount are written together by SaveGameClearCount and read
	/// together by LoadGameClearCount. Awake does not load them.
	/// </summary>
	public static int gameClearCount = 0;

	/// <summary>
	/// gameOverCount and authOverCount are paired the same way, through SaveGameOverCount and
	/// LoadGameOverCount.
	/// </summary>
	public static int gameOverCount = 0;

	public static int authClearCount = 0;

	public static int authOverCount = 0;

	//認証アイコン押す前のボタン入力をロックするボタン情報格納
	public static Button lockButton = null;

	public static bool isJustAfterClick = false;

	public static bool doesIvySound = true;

	/// <summary>
	/// A free-form log string; PushScheduler appends a line to it on each pause.
	/// </summary>
	public static string debugText = "INIT";

	public static bool isStatusChecked = false;

	public static bool isMaintanance = false;

	public static string specailErrorStr = string.Empty;

	public static IDictionary json = null;

	public static GarvevikWWWERROR err = null;

	public static string version = string.Empty;

	public static bool isPopUpOn = false;



	private void Awake()
	{
		// Any instance that is not the singleton Instance destroys its whole GameObject and
		// returns before Init. As a result, only the surviving instance builds the tables and the
		// InputManager.
		if (this != SingletonMonoBehaviour<SystemManagerSingleton>.Instance)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			// Keeps this object, and the InputManager that Init parents under it, alive across
			// Application.LoadLevel calls.
			DontDestroyOnLoad(this.gameObject);
		}

		//Initの位置重要！
		Init();

		// Each read falls back to its default when the key is absent. On a fresh install, for
		// example, swipes are not reversed and both sound flags are true.
		isSwipeReverse = SaveDataManager.GetBool("isSwipeReverse", false);
		bgmFlg = SaveDataManager.GetBool("bgmFlg",true);
		seFlg = SaveDataManager.GetBool("seFlg",true);
		clearCount = SaveDataManager.GetInt("clearCount", 0);
		for (int i = 0; i < extraClearFlg.Length; i++) {
			// The keys are the index followed by "extraClearFlg", from "0extraClearFlg" to
			// "47extraClearFlg". Only a stored 1 counts as cleared; any other value or a missing
			// key gives false.
			extraClearFlg[i] = SaveDataManager.GetInt(i + "extraClearFlg", 0) == 1;
		}

        // userID is filled only inside Init, which is why Init has to run before this check.
        if (!string.IsNullOrEmpty(userID))
        {
            OmotePlugin.SendConversion(userID);
        }

		// Set on each surviving instance's Awake, which replaces any value already in the static
		// field.
		stageSelectBgPosition = new Vector3 (685f,0,0);
	}

	/// <summary>
	/// userID is refreshed on every call. The prefab clone and both tables are built only while
	/// inputManagerFlg is true, and the branch clears that flag, so later calls never create a
	/// second InputManager. If the flag is already false at the first call, both tables stay null
	/// and the report methods throw on lookup.
	/// </summary>
	public void Init()
	{
		userID = SaveDataManager.user_id;

		//マネージャ初期化
		if(inputManagerFlg){
			inputManager = Instantiate(InputManagerPrefab) as GameObject;
			inputManager.name = "InputManager";
			// Parenting under this persistent object carries the InputManager across scene loads
			// with it.
			inputManager.transform.parent = this.transform;

			//マネージャの取得
			inputManagerComponent = inputManager.GetComponent<InputManager>();

			//リスト初期化。実績とリーダーボード
			ActualListInitialize();
			LeaderBoardListInitialize();

			// Lets Game Center show its own banner when an achievement reaches completion.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			inputManagerFlg = false;

		}
	}

	public void Update(){
	}

	private void OnApplicationPause(bool status)
	{
		// Unity passes true on pause and false on resume. Only a resume on iOS reports a
		// conversion, and it does so on every resume, not just the first.
		if (Application.platform == RuntimePlatform.IPhonePlayer && !status)
		{
			string APPVIEWERID = "YOUR_APP_VIEWER_ID";
			string ZUCKSID = "YOUR_ZUCKS_MEASURE_ID";

			ZucksMeasurePlugin.setConversionWithcode(APPVIEWERID, ZUCKSID);
		}
	}

	/// <summary>
	/// 実績解除とリスト追加
	/// 今回のゲームに合わせているので解除はしていません
	/// </summary>
	private void ActualListInitialize()
	{
		// Maps display names to achievement IDs. Add throws on a duplicate key, so every name must
		// be unique, and callers must pass these exact strings.
		actualList = new Dictionary<string, string>();
		actualList.Add("欢迎来到Dortedor", "ACHIEVEMENT_ID_01");
		actualList.Add("欢迎来到Choget", "ACHIEVEMENT_ID_02");
		actualList.Add("突然 变成了 史莱姆！", "ACHIEVEMENT_ID_03");
		actualList.Add("盛气凌人的大姐", "ACHIEVEMENT_ID_04");
		actualList.Add("所谓真正的狩猎", "ACHIEVEMENT_ID_05");
		actualList.Add("走过路过不要错过", "ACHIEVEMENT_ID_06");
		actualList.Add("久违的那家伙", "ACHIEVEMENT_ID_07");
		actualList.Add("魔王", "ACHIEVEMENT_ID_08");
		actualList.Add("要打吗？", "ACHIEVEMENT_ID_09");
		actualList.Add("贤者的解闷消遣", "ACHIEVEMENT_ID_10");
		actualList.Add("魔王的实力弱得令人意外", "ACHIEVEMENT_ID_11");
		actualList.Add("骑士只是小意思", "ACHIEVEMENT_ID_12");
		actualList.Add("大姐头能说会道", "ACHIEVEMENT_ID_13");
		actualList.Add("真正的狩猎到底是什么呢", "ACHIEVEMENT_ID_14");
		actualList.Add("狂欢不会结束", "ACHIEVEMENT_ID_15");
		actualList.Add("否定神之制裁", "ACHIEVEMENT_ID_16");
		actualList.Add("戏弄忍者", "ACHIEVEMENT_ID_17");
		actualList.Add("逃跑专业户", "ACHIEVEMENT_ID_18");
		actualList.Add("逃跑传说", "ACHIEVEMENT_ID_19");
		actualList.Add("逃得快的史莱姆", "ACHIEVEMENT_ID_20");
		actualList.Add("天才史莱姆", "ACHIEVEMENT_ID_21");
		actualList.Add("传说中的史莱姆", "ACHIEVEMENT_ID_22");
		actualList.Add("现在才刚开始", "ACHIEVEMENT_ID_23");
		actualList.Add("你的话一定没问", "ACHIEVEMENT_ID_24");
		actualList.Add("放弃是关键", "ACHIEVEMENT_ID_25");
		actualList.Add("喃喃自语的史莱姆", "ACHIEVEMENT_ID_26");
		actualList.Add("分享史莱姆", "ACHIEVEMENT_ID_27");
		actualList.Add("威胁的反射神经", "ACHIEVEMENT_ID_28");
		actualList.Add("突破常识的指法", "ACHIEVEMENT_ID_29");
		actualList.Add("媲美拳击手的动态视力", "ACHIEVEMENT_ID_30");
		actualList.Add("闪避能力强", "ACHIEVEMENT_ID_31");
		actualList.Add("闪避游戏界新星", "ACHIEVEMENT_ID_32");
		actualList.Add("闪避游戏界先锋", "ACHIEVEMENT_ID_33");
		actualList.Add("职业・闪避游戏玩家", "ACHIEVEMENT_ID_34");
		actualList.Add("闪避游戏", "ACHIEVEMENT_ID_35");
	}

	/// <summary>
	/// リーダーボードの追加
	/// 今回のゲームに合わせているので解除はしていません
	/// </summary>
	private void LeaderBoardListInitialize(){
		// The key "leaderboardN" maps to the board ID for N from 1 to 8.
		leaderBoardList = new Dictionary<string, string>();
		leaderBoardList.Add("leaderboard1","LEADERBOARD_ID_1");
		leaderBoardList.Add("leaderboard2","LEADERBOARD_ID_2");
		leaderBoardList.Add("leaderboard3","LEADERBOARD_ID_3");
		leaderBoardList.Add("leaderboard4","LEADERBOARD_ID_4");
		leaderBoardList.Add("leaderboard5","LEADERBOARD_ID_5");
		leaderBoardList.Add("leaderboard6","LEADERBOARD_ID_6");
		leaderBoardList.Add("leaderboard7","LEADERBOARD_ID_7");
		leaderBoardList.Add("leaderboard8","LEADERBOARD_ID_8");
	}

	//-------実績解除関係----------
	//actualNameに渡した実績を解除
	public void ActualRelease(string actualName, double percentage = 100f){
		// TryGetValue overwrites this empty default with null when actualName is not in the table,
		// so the null is what gets reported. For example, "魔王" resolves to "ACHIEVEMENT_ID_08"
		// with percentage 100.
		string CFRelationValue = string.Empty;
		actualList.TryGetValue(actualName, out CFRelationValue);

		// The callback ignores the success flag, so a failed report is neither retried nor logged.
		SocialManager.Instance.ReportProgress(CFRelationValue, percentage, (success) =>
		{
		});
	}

	//actualNameに渡した実績の解除状態をdeltaPercentageの値分だけ進める
	public void ActualReleaseIncrement(string actualName, int deltaPercentage)
	{
		// Uses the same lookup as ActualRelease, so an unknown name passes null on as the ID. No
		// callback is supplied.
		string CFRelationValue = string.Empty;
		actualList.TryGetValue(actualName, out CFRelationValue);

		//実績の解除状態を進める
		SocialManager.Instance.ReportIncrementalProcess(CFRelationValue, deltaPercentage, null);
	}

	//-------リーダーボード関係----------
	public void LeaderBoardRelease(string key, int score){
		// An unknown key leaves the board ID null; for example, "leaderboard3" resolves to
		// "LEADERBOARD_ID_3".
		string CFRelationValue = string.Empty;
		leaderBoardList.TryGetValue(key,out CFRelationValue);

		// score widens from int to the long that Social.ReportScore takes, and the result flag is
		// ignored.
		Social.ReportScore(score,CFRelationValue, (success) =>{
		});
	}

	//ゲームクリアした数保存
	public static void SaveGameClearCount()
	{
		// Both values are set before a single Save call, and LoadGameClearCount must read these
		// same keys.
		SaveDataManager.SetInt("gameClearCount", gameClearCount);
		SaveDataManager.SetInt("authClearCount", authClearCount);
		SaveDataManager.Save();
	}

	//ゲームオーバーした数保存
	public static void SaveGameOverCount()
	{
		// These keys must match the ones LoadGameOverCount reads.
		SaveDataManager.SetInt("gameOverCount", gameOverCount);
		SaveDataManager.SetInt("authOverCount", authOverCount);
		SaveDataManager.Save();
	}

	//ゲームクリアした数取得
	public static void LoadGameClearCount()
	{
		// Missing keys load as 0, so a fresh install starts both counters at zero.
		gameClearCount = SaveDataManager.GetInt("gameClearCount", 0);
		authClearCount = SaveDataManager.GetInt("authClearCount", 0);
	}

	//ゲームオーバーした数取得
	public static void LoadGameOverCount()
	{
		gameOverCount = SaveDataManager.GetInt("gameOverCount",0);
		authOverCount = SaveDataManager.GetInt("authOverCount",0);
	}
}
