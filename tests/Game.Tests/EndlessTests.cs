/*
 * Plays the endless mode of a chapter: a stage is launched and then switched to endless through
 * the shared statics. The slime survives until it dies and the result panel shows. The tests check
 * the spawning pace, the score, the saved top three in RankingN, the leaderboard and rank lines,
 * and the ranking panel on stage select. The last test drives the ResultPanel by hand to check the
 * score limits and the achievement.
 */
using System.Collections.Generic;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class EndlessTests
	{
		/// <summary>
		/// Sets the zero-based stageNo and endless mode on the shared statics after launching; with
		/// again it relaunches on the same data, so the saved rankings carry over. For example,
		/// chapter 3 launches stage 3-1 with stageNo 2.
		/// </summary>
		static Launch Endless(int chapter = 1, Launch again = null)
		{
			Launch game = again != null ? again.Again("Stage") : new Launch("Stage", stage: chapter + "-1");
			SystemManagerSingleton.stageNo = chapter - 1;
			SystemManagerSingleton.gameMode = GAMEMODE.ENDLESS;
			return game;
		}

		/// Runs until the slime is dead and the result shows.
		static string UntilResult(Launch game)
		{
			string said = "";
			// Polls in 0.5 s steps for at most 60 s, keeping all the output printed on the way.
			for (int i = 0; i < 120 && GameObject.Find("StageCanvas/ResultPanel") == null; i++) said += game.Run("wait 0.5");
			Assert.NotNull(GameObject.Find("StageCanvas/ResultPanel"));
			return said;
		}

		static string Text(string name) { return GameObject.Find("StageCanvas/ResultPanel/" + name).GetComponent<Text>().text; }

		[Fact]
		public void EnemiesKeepComingFasterAndTheScoreIsTheTimeSurvived()
		{
			var game = Endless();
			SystemManagerSingleton.InvisibleMode = true;  // the debug mode in which nothing hits the slime
			Assert.Contains("STAGE1-E", game.Run("wait 0.1; show"));
			var spawned = new List<float>();
			var seen = new HashSet<A_Knight>();
			// Samples every 0.25 s for 60 s, noting when each new knight is first seen; the
			// HashSet keeps a knight that stays on the board from being counted twice. The last
			// gap between arrivals must then be shorter than the first.
			for (int i = 0; i < 240; i++)
			{
				game.Run("wait 0.25");
				foreach (A_Knight k in Object.FindObjectsOfType<A_Knight>())
					if (seen.Add(k)) spawned.Add(i * 0.25f);
			}
			Assert.True(spawned.Count >= 6);
			Assert.True(spawned[spawned.Count - 1] - spawned[spawned.Count - 2] < spawned[1] - spawned[0]);
			Assert.InRange(SystemManagerSingleton.score, 57 * 30, 59 * 30);  // 60 s less the ready time, in 30ths
		}

		[Fact]
		public void TheResultKeepsTheTopThreeAndReportsToTheLeaderboard()
		{
			var game = Endless();
			Social.localUser.Authenticate(ok => { });
			string said = UntilResult(game);
			int first = SystemManagerSingleton.score;
			Assert.Equal(first.ToString(), Text("score"));
			// Ranking0 holds chapter 1's top three, highest first, comma separated and padded with
			// 0.
			Assert.Equal(first + ",0,0", SaveDataManager.GetString("Ranking0", ""));
			Assert.Contains("social: score " + first + " to LEADERBOARD_ID_1", said);
			Assert.Equal("1名", Text("globalRank"));

			// a higher score goes on top, a lower one below it
			game = Endless(again: game);
			SystemManagerSingleton.InvisibleMode = true;
			game.Run("wait 14");
			SystemManagerSingleton.InvisibleMode = false;
			UntilResult(game);
			int second = SystemManagerSingleton.score;
			Assert.True(second > first, first + " then " + second);
			Assert.Equal(second + "," + first + ",0", SaveDataManager.GetString("Ranking0", ""));
			game = Endless(again: game);
			UntilResult(game);
			// The third run, lower than both, goes last.
			Assert.Equal(second + "," + first + "," + SystemManagerSingleton.score, SaveDataManager.GetString("Ranking0", ""));

			// the stage select's ranking panel shows them once each, and each chapter its own
			string saved = SaveDataManager.GetString("Ranking0", "");
			int third = SystemManagerSingleton.score;
			// clearCount 12 opens Chapter 2, Ranking1 is seeded for it, and score is set to the
			// third run's; the panel must not add that score again, so Ranking0 stays as saved.
			game = game.Again("StageSelect");
			SaveDataManager.SetInt("clearCount", 12);
			SaveDataManager.SetString("Ranking1", "30,20,10");
			SystemManagerSingleton.clearCount = 12;
			SystemManagerSingleton.score = third;  // the last run, as back from the stage
			game.Run("wait 0.5; click Chapter1; wait 0.5; click DisplayRankingButton");
			Assert.Equal(second.ToString(), GameObject.Find("StageSelectCanvas/RankingPanel/Rank1").GetComponent<Text>().text);
			Assert.Equal(third.ToString(), GameObject.Find("StageSelectCanvas/RankingPanel/Rank3").GetComponent<Text>().text);
			Assert.Equal(saved, SaveDataManager.GetString("Ranking0", ""));
			// Closes chapter 1's ranking, then opens chapter 2's, which reads Ranking1 and shows
			// 30 on top.
			game.Run("key Escape; wait 0.5; click CloseButton; wait 0.5; click Chapter2; wait 0.5; click DisplayRankingButton");
			Assert.Equal("30", GameObject.Find("StageSelectCanvas/RankingPanel/Rank1").GetComponent<Text>().text);
		}

		[Fact]
		public void TheScoreIsClampedAndFiveThousandReleasesTheChaptersAchievement()
		{
			// Chapter 3's endless mode, whose achievement is checked below.
			var game = Endless(3);
			Social.localUser.Authenticate(ok => { });
			game.Run("wait 0.5");
			ResultPanel result = Object.FindObjectOfType<GameManager>().resultPanel;
			// The panel is shown by hand and ResultUpdate is called directly with out-of-range
			// scores.
			result.gameObject.SetActive(true);
			SystemManagerSingleton.score = 123456;
			result.ResultUpdate();
			// 123456 is cut to 99999, and a score of 5000 or more reports chapter 3's achievement.
			Assert.Equal(99999, SystemManagerSingleton.score);
			Assert.Contains("social: achievement ACHIEVEMENT_ID_14 100", game.Output.ToString());
			SystemManagerSingleton.score = 0;
			result.ResultUpdate();
			// A score of 0 is raised to 1.
			Assert.Equal(1, SystemManagerSingleton.score);
		}
	}
}
