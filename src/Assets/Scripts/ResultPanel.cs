/*
 * Shows the end-of-run score in endless mode, keeps a per-stage top-three local ranking in save
 * data, and reports the best score to the platform leaderboard. ResultUpdate clamps the score,
 * merges it into the stored ranking, animates the row it lands in, saves, and, when logged in,
 * grants achievements and calls LeaderBoardRelease. A successful report sets isSubmitFinished, and
 * Update then calls GetLeaderBoardRank, which clears the flag and loads the global rank. If that
 * rank still shows a lower score, tryAgain reports again after one second and the cycle repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ResultPanel : MonoBehaviour {


	public Text score;
	public Text rank1;
	public Text rank2;
	public Text rank3;

	public Text rank1Text;
	public Text rank2Text;
	public Text rank3Text;

	public Text globalRank;
	public Text globalRankText;

	/// <summary>
	/// Set by the ReportScore callback and cleared at the start of GetLeaderBoardRank, so each
	/// successful report triggers one rank load.
	/// </summary>
	bool isSubmitFinished = false;
	/// <summary>
	/// The best stored score last reported; it is compared with the loaded leaderboard value to see
	/// whether the report has shown up yet.
	/// </summary>
	long submitScore;


	// Use this for initialization
	void Awake () {




	}
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS) {
			this.gameObject.SetActive (false);
		}

		// 隠しステージはランキングはいつから……ここから
		if (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5) {
			this.gameObject.SetActive (false);
		}
		//……ここまで

		if (isSubmitFinished) {
			// Leaderboard keys are 1-based, so stageNo 0 reads "leaderboard1".
			GetLeaderBoardRank ( SystemManagerSingleton.Instance.leaderBoardList [ "leaderboard" + ( SystemManagerSingleton.stageNo + 1 )] );
		}
	}

	public void ResultUpdate(){
		// The lower bound of 1 keeps the new score above the 0 placeholders: an empty save gives
		// {0,0,0,score}, the score sorts to index 3, and rank1 animates.
		SystemManagerSingleton.score = Mathf.Min( SystemManagerSingleton.score , 99999);
		SystemManagerSingleton.score = Mathf.Max( SystemManagerSingleton.score , 1);

		string key = Garvevik.SaveDataManager.GetString("Ranking"+SystemManagerSingleton.stageNo.ToString (), string.Empty);
		// The fourth slot holds the new score; after the ascending sort, index 0 is the dropped
		// entry and indices 3, 2 and 1 are ranks one to three.
		int [] ranking = new int[] { 0 , 0 , 0 ,0 };
		if (key != string.Empty) {
			string[] param = key.Split ("," [0]);
			ranking [0] = int.Parse (param [0]);
			ranking [1] = int.Parse (param [1]);
			ranking [2] = int.Parse (param [2]);
		}
		ranking [3] = SystemManagerSingleton.score;



		System.Array.Sort (ranking);
		// Checks start from the lowest slot, so a tie takes the lower rank: stored 500,300,100
		// with score 300 sorts to {100,300,300,500}, matching index 1 and animating rank3.
		if (SystemManagerSingleton.score == ranking [0]) {
			
		} else if (SystemManagerSingleton.score == ranking [1]) {
			rank3.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
			rank3Text.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
		} else if (SystemManagerSingleton.score == ranking [2]) {
			rank2.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
			rank2Text.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
		} else if (SystemManagerSingleton.score == ranking [3]) {
			rank1.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
			rank1Text.gameObject.GetComponent< Animator >().Play( Animator.StringToHash("Rank") );
		}



		score.text = SystemManagerSingleton.score.ToString();
		rank1.text = ranking [3].ToString();
		rank2.text = ranking [2].ToString();
		rank3.text = ranking [1].ToString();

		string message = ranking [3].ToString () + "," + ranking [2].ToString () + "," + ranking [1].ToString ();


		Garvevik.SaveDataManager.SetString ("Ranking" + SystemManagerSingleton.stageNo.ToString (), message);
		Garvevik.SaveDataManager.Save ();

		if (Garvevik.SocialManager.Instance.isLogin) {
			// The threshold is tested against the best stored score, not this run's score.
			if (ranking [3] >= ( 5000 )) {
				switch (SystemManagerSingleton.stageNo) {
				case 0:
					SystemManagerSingleton.Instance.ActualRelease ("骑士只是小意思", 100);
					break;

				case 1:
					SystemManagerSingleton.Instance.ActualRelease ("大姐头能说会道", 100);
					break;

				case 2:
					SystemManagerSingleton.Instance.ActualRelease ("真正的狩猎到底是什么呢", 100);
					break;

				case 3:
					SystemManagerSingleton.Instance.ActualRelease ("狂欢不会结束", 100);
					break;

				case 4:
					SystemManagerSingleton.Instance.ActualRelease ("否定神之制裁", 100);
					break;

				case 5:
					SystemManagerSingleton.Instance.ActualRelease ("戏弄忍者", 100);
					break;

				case 6:
					SystemManagerSingleton.Instance.ActualRelease ("逃跑专业户", 100);
					break;

				case 7:
					SystemManagerSingleton.Instance.ActualRelease ("逃跑传说", 100);
					break;

				default:
					break;

				}

			}
			// Reports the stage best, which may be higher than the current run.
			submitScore = ranking [3];
			LeaderBoardRelease (ranking[3]);
		}
	}

	void GetLeaderBoardRank(string id){
		isSubmitFinished = false;
		//このボードを取る
		ILeaderboard lb = Social.CreateLeaderboard ();
		lb.id = id;
		lb.userScope = UserScope.Global;
		lb.timeScope = TimeScope.AllTime;

		// LoadScores answers asynchronously, so the text and flags change inside this callback.
		lb.LoadScores ((bool success) => {
			if (success) {
				SystemManagerSingleton.debugText += "\n loadSuccess";
				SystemManagerSingleton.debugText += "\n count::" + lb.scores.Length;
				if( lb.scores.Length > 0 && lb.localUserScore.rank != -1 ){
					// A lower leaderboard value means the report is not yet reflected, so the
					// score is sent again.
					if( lb.localUserScore.value >= submitScore ){
						globalRank.text  = lb.localUserScore.rank.ToString() + "名";
						SystemManagerSingleton.debugText += "\n localuserscore:" + lb.localUserScore.value;
						SystemManagerSingleton.debugText += "\n submitscore:" + submitScore;
						globalRank.gameObject.SetActive( true );
						globalRankText.gameObject.SetActive( true );
					}else{
						StartCoroutine ("tryAgain");
					}
				}
			} else {
				SystemManagerSingleton.debugText += "\n loadFailuer";
			}
		});
	}

	public void LeaderBoardRelease(int score ){
		string key = SystemManagerSingleton.Instance.leaderBoardList [ "leaderboard" + ( SystemManagerSingleton.stageNo + 1 ) ] ;

		// On failure the flag stays false and the rank is not loaded.
		Social.ReportScore( (long)score, key , ( bool success ) => {
			// handle success or failure
			if( success ){
				isSubmitFinished = true;
			}
		});
	}
	IEnumerator tryAgain(){
		yield return new WaitForSeconds ( 1f );

		// On success, Update reloads the rank, so this can loop until the leaderboard holds
		// submitScore.
		LeaderBoardRelease ((int)submitScore);
	}
}
