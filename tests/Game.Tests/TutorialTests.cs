/*
 * Tests the three tutorial scenes end to end by tapping through their steps with scripted clicks
 * and flicks. It then checks the saved flick direction, the player's grid position, enemy counts,
 * the saved clear count, and the scene loads reported in the text that Run returns.
 */
using Garvevik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// One step is a click on TapArea followed by a 0.6 s pause; Taps(2) gives "click TapArea;
		/// wait 0.6; click TapArea; wait 0.6".
		/// </summary>
		const string TapThrough = "click TapArea; wait 0.6";

		static string Taps(int n) { return string.Join("; ", System.Linq.Enumerable.Repeat(TapThrough, n)); }

		[Fact]
		public void TheFlickChoiceIsSavedAndAReversedFlickMovesTheOtherWay()
		{
			var game = new Launch("TutorialA");
			game.Run("wait 0.5; click ReverseButton");
			Assert.True(SystemManagerSingleton.isSwipeReverse);
			Assert.Null(GameObject.Find("TutorialCanvas/ChangeFlickPanel"));

			// After the reload, isSwipeReverse must still be true before any button is clicked, so
			// the choice has to outlive the scene.
			game = game.Again("TutorialA");
			game.Run("wait 0.5");
			Assert.True(SystemManagerSingleton.isSwipeReverse);
			game.Run("click ReverseButton; " + Taps(3) + "; flick left; wait 0.5");
			// With reverse chosen, a left flick must leave the player at (3, 5).
			Assert.Equal(new Vector2(3, 5), Object.FindObjectOfType<A_Player>().GetNowUvPos());
		}

		[Fact]
		public void MovingToTheArrowLoadsTutorialBOnce()
		{
			var game = new Launch("TutorialA");
			game.Run("wait 0.5; click NormalButton; " + Taps(3));
			// Three right and three down flicks, 0.4 s apart, must reach (5, 2).
			string said = game.Run("flick right; wait 0.4; flick right; wait 0.4; flick right; wait 0.4; flick down; wait 0.4; flick down; wait 0.4; flick down; wait 0.4");
			Assert.Equal(new Vector2(5, 2), Object.FindObjectOfType<A_Player>().GetNowUvPos());
			said = game.Run(TapThrough + "; wait 3");
			// Assert.Single means TutorialB is reported exactly once, even over the extra 3 s.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "scene: TutorialB"));
		}

		[Fact]
		public void TheSlipFloorSlidesTheSlimeThenTutorialCLoadsOnce()
		{
			var game = new Launch("TutorialB");
			game.Run("wait 0.5; " + Taps(2) + "; flick right; wait 1");
			Assert.Equal(new Vector2(4, 5), Object.FindObjectOfType<A_Player>().GetNowUvPos());
			string said = game.Run(Taps(3) + "; wait 3");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "scene: TutorialC"));
		}

		[Fact]
		public void DodgingTheKnightsClearsTheTutorialAndSavesTheFirstClear()
		{
			var game = new Launch("TutorialC");
			game.Run("wait 0.5; " + Taps(4) + "; wait 1");
			// After four steps, two enemies remain and the knight is charging.
			Assert.Equal(2, SystemManagerSingleton.EnemyNum);
			Assert.Equal(ATTACKSTATUS.CHARGE, Object.FindObjectOfType<A_Knight>().GetAttackStatus());
			game.Run(TapThrough + "; wait 3; " + Taps(2));
			Assert.Equal(1, SystemManagerSingleton.EnemyNum);
			game.Run(Taps(2) + "; wait 2; " + Taps(2) + "; flick right; wait 5");
			Assert.Equal(0, SystemManagerSingleton.EnemyNum);
			Assert.Equal(NORMALSTATUS.NONE, Object.FindObjectOfType<A_Player>().GetNormalStatus());
			game.Run(Taps(3));
			Assert.NotNull(GameObject.Find("TutorialCanvas/GameFinishedPanel"));
			// The first clear must save clearCount as 1.
			Assert.Equal(1, SaveDataManager.GetInt("clearCount"));
			Assert.Contains("scene: StageSelect", game.Run("click WorldMapButton; wait 1"));
		}

		[Fact]
		public void EscapeLeavesAnyTutorialForStageSelectAndTitleThenGoesThere()
		{
			foreach (string scene in new[] { "TutorialA", "TutorialB", "TutorialC" })
				Assert.Contains("scene: StageSelect", new Launch(scene).Run("wait 0.5; key Escape; wait 1"));
			var game = new Launch("TutorialC");
			game.Run("wait 0.5; " + Taps(4) + "; wait 1; " + TapThrough + "; wait 3; " + Taps(4) + "; wait 2; " + Taps(2) + "; flick right; wait 5; " + Taps(3));
			// Once TutorialC is cleared, StartButton on Title must go to StageSelect.
			Assert.Contains("scene: StageSelect", game.Again("Title").Run("wait 1; click StartButton; wait 1"));
		}
	}
}
