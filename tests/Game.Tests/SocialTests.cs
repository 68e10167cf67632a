/*
 * Covers Google Play Games sign-in as seen from the title and stage scenes. Login and logout
 * toggle the login button, achievements and leaderboards open, scores are reported on resume, and
 * the reset dialog asks first. Most tests sign in before the step under test, through the config
 * buttons or Social.localUser.Authenticate. The social: lines checked in the transcript depend on
 * that sign-in.
 */
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SocialTests
	{
		[Fact]
		public void SignInTurnsTheButtonOffAndSignOutBackOn()
		{
			var game = new Launch("Title");
			Assert.Contains("social: signed in", game.Run("wait 0.5; click ConfigButton; click LoginButton"));
			Assert.False(GameObject.Find("LoginButton").GetComponent<Button>().interactable);
			Assert.Contains("social: signed out", game.Run("click LogOutButton"));
			Assert.True(GameObject.Find("LoginButton").GetComponent<Button>().interactable);
		}

		[Fact]
		public void AchievementsAndLeaderboardSignInFirstAndClearsCountIncrementally()
		{
			var game = new Launch("Title");
			string said = game.Run("wait 0.5; click ConfigButton; click AchievementButton; wait 0.3");
			// Pressing Achievements while signed out signs in first, then shows the list, in that
			// order.
			Assert.Contains("social: signed in\nsocial: show achievements", said);
			Assert.Contains("social: show leaderboard", game.Run("click LeaderboardButton; wait 0.3"));

			game = new Launch("Stage", stage: "1-1");
			Social.localUser.Authenticate(ok => { });
			said = game.Run("wait 2.1; click DEBUG_CLEAR; wait 1");
			Assert.Contains("social: achievement ACHIEVEMENT_ID_20 +1", said);
			Assert.Contains("social: achievement ACHIEVEMENT_ID_35 0", said);  // the share of extra stages cleared
			// The clear is also counted in the saved authClearCount.
			Assert.Equal(1, SaveDataManager.GetInt("authClearCount"));
		}

		[Fact]
		public void ComingBackReportsEachChaptersBestToItsLeaderboard()
		{
			var game = new Launch("Title");
			// Each Ranking string is a comma-separated list and its first value is reported, e.g.
			// "300,200,100" gives 300; Ranking0 goes to LEADERBOARD_ID_1 and Ranking4 to
			// LEADERBOARD_ID_5, one higher than the key's number.
			SaveDataManager.SetString("Ranking0", "300,200,100");
			SaveDataManager.SetString("Ranking4", "900,0,0");
			Social.localUser.Authenticate(ok => { });
			string said = game.Run("wait 0.5; pause; resume");
			Assert.Contains("social: score 300 to LEADERBOARD_ID_1", said);
			Assert.Contains("social: score 900 to LEADERBOARD_ID_5", said);
		}

		[Fact]
		public void ResetAsksWithADialogAndSendsTheAnswerBack()
		{
			var game = new Launch("Title");
			game.Run("wait 0.5; click ConfigButton; click ResetAchievementsButton");
			// Reset asked while signed out opens no dialog.
			Assert.Null(GameObject.Find("UGUIRootObject/Canvas/Dialog(Clone)"));  // not signed in: only logged
			game.Run("click LoginButton; click ResetAchievementsButton");
			Assert.Equal("Reset ALL Achievements ?", GameObject.Find("UGUIRootObject/Canvas/Dialog(Clone)/Message").GetComponent<Text>().text);
			Assert.Equal("OK", GameObject.Find("UGUIRootObject/Canvas/Dialog(Clone)/Button1/Label").GetComponent<Text>().text);
			// Seeds one achievement so Cancel and OK can be told apart by whether the list ends up
			// empty.
			Social.ReportProgress("ACHIEVEMENT_ID_1", 100, null);
			// Button2 is the dialog's Cancel and Button1 its OK.
			game.Run("click Button2");
			Assert.Null(GameObject.Find("UGUIRootObject/Canvas/Dialog(Clone)"));
			Assert.NotEmpty(GooglePlayGames.PlayGamesPlatform.Instance.achievements);  // Cancel keeps them
			Assert.Contains("social: achievements reset", game.Run("click ResetAchievementsButton; click Button1"));
			Assert.Empty(GooglePlayGames.PlayGamesPlatform.Instance.achievements);
		}
	}
}
