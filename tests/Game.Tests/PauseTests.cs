/*
 * Covers pausing on the stage through the pause button, Escape and the app going to the
 * background, and checks the pause menu's exits. It also covers the chapter tutorial, opened
 * before ready and again from the pause menu. Each test launches a scene and runs scripted clicks
 * and keys. It then reads pauseFlg, the shown panels, an object's position, the sound volumes and
 * the printed `scene:` and `bgm:` lines.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PauseTests
	{
		/// <summary>
		/// A panel counts as shown when Find gives it; the tests rely on Find giving null for an
		/// inactive panel.
		/// </summary>
		static bool Shown(string path) { return GameObject.Find("StageCanvas/" + path) != null; }

		[Fact]
		public void PauseStopsEverythingAndContinueGoesOn()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Waits past the 2 s ready phase until a knight is on the board.
			game.Run("wait 3.5");
			A_Knight knight = Object.FindObjectOfType<A_Knight>();
			Vector3 at = knight.transform.localPosition;
			game.Run("click PauseButton; wait 1");
			Assert.True(SystemManagerSingleton.pauseFlg);
			Assert.True(Shown("PauseMenuPanel"));
			Assert.Equal(at, knight.transform.localPosition);
			// Finds the SoundPlayer's AudioSource whose clip is bgm0_stage; pausing brings its
			// volume to about 0.2.
			AudioSource stageBgm = System.Array.Find(Launch.One<SoundPlayer>().GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "bgm0_stage");
			Assert.InRange(stageBgm.volume, 0.19f, 0.21f);  // lowered

			game.Run("click ContinuKeepButton; wait 0.5");
			Assert.False(SystemManagerSingleton.pauseFlg);
			Assert.False(Shown("PauseMenuPanel"));
			// The knight moves again after continuing.
			Assert.NotEqual(at, knight.transform.localPosition);
		}

		[Fact]
		public void ThePauseMenuLeavesForStageSelectOrTitle()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Each exit gets a fresh launch, since leaving ends the stage scene.
			Assert.Contains("scene: StageSelect", game.Run("wait 2.5; click PauseButton; click BackToStageSelectButton; wait 1"));
			game = new Launch("Stage", stage: "1-1");
			Assert.Contains("scene: Title", game.Run("wait 2.5; click PauseButton; click BackToTitletButton; wait 1"));
		}

		[Fact]
		public void EscapeLeavesFromReadyPausesAndContinues()
		{
			var game = new Launch("Stage", stage: "1-1");
			// At 0.5 s the stage is still getting ready, and Escape leaves to stage select; after
			// 2.5 s Escape opens the pause menu, and a second Escape closes it and unpauses.
			Assert.Contains("scene: StageSelect", game.Run("wait 0.5; key Escape; wait 1"));
			game = new Launch("Stage", stage: "1-1");
			game.Run("wait 2.5; key Escape");
			Assert.True(Shown("PauseMenuPanel"));
			game.Run("key Escape");
			Assert.False(Shown("PauseMenuPanel"));
			Assert.False(SystemManagerSingleton.pauseFlg);
		}

		[Fact]
		public void TheChaptersTutorialOpensBeforeReadyAndAgainFromThePauseMenu()
		{
			// Skipping chapter 2's story leads into the stage with the sand tutorial open before
			// ready; the board is laid out while the status stays STAY.
			var game = new Launch("Story", stage: "2-1");
			game.Run("wait 0.5; click SkipButton; wait 2");
			Assert.True(Shown("Tutorial"));
			Assert.Equal("【流砂】\n持续3秒原地不动会沉没\n游戏结束！ ", GameObject.Find("StageCanvas/Tutorial/TutorialText1/Text").GetComponent<UnityEngine.UI.Text>().text);
			string said = game.Run("wait 3; show");
			Assert.Contains("board: WITCH", said);
			Assert.Contains("board: gimmick SAND (2,5)", said);
			Assert.Equal(GAMESTATUS.STAY, Object.FindObjectOfType<GameManager>().GetGameStatus());

			said = game.Run("key Escape; wait 2.2");  // Escape closes it like its button
			Assert.False(Shown("Tutorial"));
			// Once the tutorial is closed, ready runs, the stage BGM starts and the status reaches
			// START within 2.2 s.
			Assert.Contains("bgm: play bgm0_stage", said);
			Assert.Equal(GAMESTATUS.START, Object.FindObjectOfType<GameManager>().GetGameStatus());

			// Reopened from the pause menu, the tutorial plays its own BGM, and closing it returns
			// to the pause menu rather than to play.
			said = game.Run("click PauseButton; click TutorialButton; wait 0.5");
			Assert.True(Shown("Tutorial"));
			Assert.Contains("bgm: play bgm12_tutorial", said);
			game.Run("click CloseTutorialButton; wait 0.5");
			Assert.False(Shown("Tutorial"));
			Assert.True(Shown("PauseMenuPanel"));
		}

		[Fact]
		public void TheIvyDemoWaitsForThreeTapsAndAFlick()
		{
			// Chapter 3's tutorial demo: a flick right ends at (2,5), and only after three taps
			// does the next flick take it on to (3,5).
			var game = new Launch("Story", stage: "3-1");
			game.Run("wait 0.5; click SkipButton; wait 2");
			A_Player_Tutorial demo = GameObject.Find("StageCanvas/Tutorial/Stage/Player").GetComponent<A_Player_Tutorial>();
			game.Run("flick right; wait 1");
			Assert.Equal(new Vector2(2, 5), demo.GetNowUvPos());
			game.Run("tap; tap; tap; wait 0.5; flick right; wait 1");
			Assert.Equal(new Vector2(3, 5), demo.GetNowUvPos());
		}

		[Fact]
		public void GoingToTheBackgroundPausesAndComingBackStaysPaused()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Going to the background mid-play opens the pause menu, and resuming leaves the game
			// paused with the menu still up.
			game.Run("wait 2.5; pause");
			Assert.True(Shown("PauseMenuPanel"));
			game.Run("resume; wait 1");
			Assert.True(SystemManagerSingleton.pauseFlg);
			Assert.True(Shown("PauseMenuPanel"));
		}
	}
}
