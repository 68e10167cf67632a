/*
 * Wraps Unity's Social API over Google Play Games as one persistent instance: Awake keeps only the
 * singleton copy, activates Play Games and signs in at once when isAutoLogin is set. Login starts
 * authentication only while the local user is unauthenticated, and the Show...WithLogin methods
 * chain their UI call into its callback. The Show and Report methods that do not log in need an
 * authenticated user and otherwise stop after an assertion call. Resetting achievements goes
 * through a native OK/Cancel dialog that answers by method name.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Garvevik
{
	/*
	 * UnityダッシュボードのGoogle Play Servicesで設定した内容が、ここのIDに反映されています。
	 * https://play.google.com/apps/publish/
	 */
	public class SocialManager : SingletonMonoBehaviour<SocialManager>
	{
		/// <summary>
		/// Read only in Awake, so it must already be true when Awake runs to trigger a sign-in; it
		/// defaults to false and is hidden from the Inspector.
		/// </summary>
		[HideInInspector]
		public bool isAutoLogin;

		void Awake()
		{
			// Any copy other than the singleton instance destroys its game object and returns
			// before activation or login.
			if (this != Instance)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
			// Activation makes Play Games the active Social platform, which the Social calls below
			// and the cast in ReportIncrementalProcess depend on.
			PlayGamesPlatform.Activate();
			// init the Google Play Game Service
			if( isAutoLogin ) {
				Login();
			}
		}

		/// <summary>
		/// Reads the authentication state live on each access; nothing is cached here.
		/// </summary>
		public bool isLogin {
			get {
				return Social.localUser.authenticated;
			}
		}
		/*
		 * @brief Loginすれば、サーバーにユーザーIDを同期する。
		 */
		public void Login(Action<bool> action = null)
		{
			// すでにログインしている場合は何もしない
			if ( Social.localUser.authenticated  == true ) {
				// When already authenticated, the supplied action is never invoked, so callers
				// that need a result must check isLogin first, as the Show...WithLogin methods do.
				return;
			}
			// A caller's action replaces ProcessAuthentication entirely, so the log lines below
			// appear only for logins started without a callback, such as the auto-login in Awake.
			Social.localUser.Authenticate( action == null ?
				ProcessAuthentication : action );
		}
		
		void ProcessAuthentication(bool isSuccessed) 
		{    
			if (isSuccessed)
			{
				Debug.Log("Authenticated.");
			}
			else
			{
				Debug.Log("Failed to authenticated!");
			}      
		}
		
		public void LogOut() 
		{
			PlayGamesPlatform.Instance.SignOut();
			Debug.Log("LogOut!");
		}
        /*
         * @brief ユーザをLoginして、ランキングを表示する。 
         */
		public void ShowLeaderBoardWithLogin()
		{
			if (isLogin) {
                Social.ShowLeaderboardUI();
			} else {
				// The leaderboard opens only after authentication succeeds; a failed login reaches
				// the assertion instead.
				Login( (isSuccessed) => {
					if( isSuccessed ) {
                        Social.ShowLeaderboardUI();
					} else {
						KDebug.ASSERT(false,"CANT login. Failed to show leaderboard");
					}
				});
			}
		}
        /**
         * @brief ユーザがLoginしていることのチェックをする。
         */ 
		public void ShowLeaderBoard()
		{
			if ( ! Social.localUser.authenticated ) {
				KDebug.ASSERT(false,"NOT authenticated. Failed to show leaderboard");
				return;
			}
			else
			{
				Social.ShowLeaderboardUI();
			}
		}
        /*
         * @briefAcvievementをLoginして、現在のAchievementListを表示する。 
         */
		public void ShowAchievementsWithLogin()
		{
			if (isLogin) {
				Social.ShowAchievementsUI();
			} else {
				Login( (isSuccessed) => {
					if( isSuccessed ) {
						Social.ShowAchievementsUI();
					} else {
						KDebug.ASSERT(false,"CANT login. Failed to show achievements");
					}
				});
			}
		}
        /*
         * @briefユーザがLoginしていることのチェックをする。
         */
		public void ShowAchievements()
		{
			if ( ! Social.localUser.authenticated ) {
				KDebug.ASSERT(false,"NOT authenticated. Failed to show achievements");
				return;
			}
			else
			{
				Social.ShowAchievementsUI();
			}
		}

		void CallbackResetAchievements(string param){
			// Only the parameter "1" triggers the reset; any other value returns without action.
			if (param != "1") {
				return;
			}
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements((bool success) => Debug.Log("ResetAllAchievements " + success));
		}
		
		public void RestAllAchievements()
		{
			if ( ! Social.localUser.authenticated ) {
				Debug.Log("NOT authenticated. Failed to rest achievements");
				return;
			}
			else
			{
				// The dialog is handed this game object and the method name, so its answer comes
				// back through CallbackResetAchievements rather than as a return value.
				Native.ShowDialogWithOKCacel("GameCenter","Reset ALL Achievements ?",gameObject,"CallbackResetAchievements");
			}
		}

        public void ReportScore(string leaderboardID, long score, Action<bool> resultCB = null)
        {
            if (!Social.localUser.authenticated)
            {
                KDebug.ASSERT(false, "NOT authenticated. Failed to report score");
                return;
            }
            else
            {
                // Social.ReportScore takes the score before the leaderboard ID, the reverse of
                // this method's parameter order.
                Social.ReportScore(score, leaderboardID, resultCB);
            }
        }

        /// <summary>
        /// percentage defaults to 100.0, so omitting it reports full progress for the achievement.
        /// </summary>
        public void ReportProgress(string achievementID, double percentage = 100.0, Action<bool> resultCB = null)
        {
            if (!Social.localUser.authenticated)
            {
                KDebug.ASSERT(false, "NOT authenticated. Failed to report progress");
                return;
            }
            else
            {
                Debug.Log("Try to report achievement " + achievementID + " with " + percentage);
                Social.ReportProgress(achievementID, percentage, resultCB);
            }
        }

        /// <summary>
        /// Needs Play Games to be the active Social platform, because the cast below throws
        /// InvalidCastException otherwise; deltaPercentage is passed to IncrementAchievement
        /// unchanged.
        /// </summary>
        public void ReportIncrementalProcess(string achievementID, int deltaPercentage, Action<bool> resultCB = null)
        {
            if (!Social.localUser.authenticated)
            {
                KDebug.ASSERT(false, "NOT authenticated. Failed to report progress");
                return;
            }
            else
            {
				((PlayGamesPlatform)Social.Active).IncrementAchievement(achievementID, deltaPercentage, resultCB);
            }
        }
    }
}
