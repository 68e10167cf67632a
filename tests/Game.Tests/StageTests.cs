/*
 * Plays the Stage scene: the ready countdown, slime movement by flick and arrow key, and enemy
 * warnings and attacks. It also covers clearing and dying, and whether every stage loads its data.
 * Slime and Game look up the single A_Player and GameManager each time they are read, since every
 * Launch loads a new scene.
 */
using Garvevik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		/// <summary>
		/// Looked up on each access, so they refer to the current scene's objects after a reload.
		/// </summary>
		static A_Player Slime { get { return Object.FindObjectOfType<A_Player>(); } }
		static GameManager Game { get { return Object.FindObjectOfType<GameManager>(); } }

		[Fact]
		public void TheReadyPanelNamesTheStageSaysGoThenTheGameStarts()
		{
			var game = new Launch("Stage", stage: "2-3");
			// At 1.5 s the ready panel is up and the state is still STAY; 0.6 s more passes the Go
			// and reaches START with the pause flag off.
			string said = game.Run("wait 1.5; show");
			Assert.Contains("text: StageCanvas/ReadyPanel/StageName: STAGE 2-3", said);
			Assert.Contains("board: ready Go", said);
			Assert.Equal(GAMESTATUS.STAY, Game.GetGameStatus());
			game.Run("wait 0.6");
			Assert.Equal(GAMESTATUS.START, Game.GetGameStatus());
			Assert.False(SystemManagerSingleton.pauseFlg);

			game = new Launch("Stage", stage: "2-3");
			// hardFlg is set before the first frame, so the stage name carries the Ex prefix.
			SystemManagerSingleton.hardFlg = true;
			Assert.Contains("STAGE Ex2-3", game.Run("wait 0.1; show"));
		}

		[Fact]
		public void FlicksAndArrowsMoveOneCellAndTheEdgeStops()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Cells are (column, row); on 1-1 a flick down moves the slime to (2,4).
			Assert.Contains("se: play se2", game.Run("wait 2.1; flick down; wait 0.4"));
			Assert.Equal(new Vector2(2, 4), Slime.GetNowUvPos());
			// The arrow key moves to (1,4); the left flick after it is stopped at the edge, so the
			// slime stays at (1,4).
			game.Run("key LeftArrow; wait 0.4; flick left; wait 0.4");
			Assert.Equal(new Vector2(1, 4), Slime.GetNowUvPos());
			SystemManagerSingleton.isSwipeReverse = true;
			// With swipes reversed, a left flick moves right to (2,4).
			game.Run("flick left; wait 0.4");
			Assert.Equal(new Vector2(2, 4), Slime.GetNowUvPos());
		}

		[Fact]
		public void EnemiesComeInWarnAttackAndLeaveAsTheRowsSay()
		{
			var game = new Launch("Stage", stage: "1-1");  // 30: a knight from the top in lane 3; 105: one from the bottom in lane 5
			game.Run("wait 2.1; flick down; wait 1.1");
			A_Knight first = Object.FindObjectOfType<A_Knight>();
			Assert.Equal(DIR.DOWN, first.GetDir());
			Assert.Equal(MOVESTATUS.INWORK, first.GetMoveStatus());
			string said = game.Run("wait 1.6; show");
			// The warning covers columns 2 to 4 in rows 6 and 5, listed column by column; the
			// attack covers the same six cells in row order.
			Assert.Contains("warned (2,6) (2,5) (3,6) (3,5) (4,6) (4,5)", said);
			said = game.Run("wait 2; show");  // 70 frames of warning
			Assert.Contains("attacked (2,5) (3,5) (4,5) (2,6) (3,6) (4,6)", said);
			// EnemyNum counts the knight while it attacks and drops to 0 once it is exiting; three
			// seconds later exactly one A_Knight is expected.
			Assert.Equal(1, SystemManagerSingleton.EnemyNum);
			game.Run("wait 1");
			Assert.Equal(MOVESTATUS.EXITWORK, first.GetMoveStatus());
			Assert.Equal(0, SystemManagerSingleton.EnemyNum);
			game.Run("wait 3");
			Assert.Single(Object.FindObjectsOfType<A_Knight>());
		}

		[Fact]
		public void ClearingSavesTheProgressAndTheMapButtonGoesToStageSelect()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Flicking down takes the slime out of the first knight's rows, and 10 s lets 1-1 run
			// to its clear.
			string said = game.Run("wait 2.1; flick down; wait 10");
			Assert.True(SystemManagerSingleton.stageClearFlg);
			Assert.Contains("se: play se40", said);
			Assert.Contains("bgm: play bgm8_clear", said);
			Assert.NotNull(GameObject.Find("StageCanvas/GameFinishedPanel"));
			// A cleared stage's panel has no ReplayButton.
			Assert.Null(GameObject.Find("StageCanvas/GameFinishedPanel/ReplayButton"));
			Assert.Equal(1, SaveDataManager.GetInt("clearCount"));
			Assert.Equal(1, SaveDataManager.GetInt("gameClearCount"));
			// Replace expands the short name to the full panel path.
			Assert.Contains("scene: StageSelect", game.Run("click GameFinishedPanel/WorldMapButton; wait 1".Replace("GameFinishedPanel", "StageCanvas/GameFinishedPanel")));

			// a lower stage cleared again keeps the higher progress
			SaveDataManager.SetInt("clearCount", 9);
			game = game.Again("Stage");
			game.Run("wait 2.1; flick down; wait 10");
			// Clearing 1-1 again leaves the saved count at 9.
			Assert.Equal(9, SaveDataManager.GetInt("clearCount"));
		}

		[Fact]
		public void StandingInAnAttackKillsTheSlimeAndReplayLoadsTheStageAgain()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Without moving, the slime stays in the attack and is dead by 7 s; se22 only plays
			// during the next 1.1 s.
			string said = game.Run("wait 7");
			Assert.Equal(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
			Assert.Equal(DEADSTATUS.ATTACK, Slime.GetDeadStatus());
			Assert.DoesNotContain("se22", said);
			said = game.Run("wait 1.1");
			Assert.Contains("se: play se22", said);
			said += game.Run("wait 2.5");
			Assert.Contains("bgm: play bgm9_fail", said);
			Assert.Equal(1, SaveDataManager.GetInt("gameOverCount"));
			said = game.Run("click StageCanvas/GameFinishedPanel/ReplayButton; wait 1");
			Assert.Contains("scene: Stage", said);
			// Replay reloads the same stage, stageNo 0 for 1-1, back in STAY.
			Assert.Equal(0, SystemManagerSingleton.stageNo);
			Assert.Equal(GAMESTATUS.STAY, Game.GetGameStatus());
		}

		[Fact]
		public void EveryStageAndExtraStageLoadsItsData()
		{
			// Covers 8 chapters × 6 stages in normal and extra; e.g. i = 13 gives stage 3-2.
			for (int hard = 0; hard < 2; hard++)
				for (int i = 0; i < 48; i++)
				{
					var game = new Launch("Stage", stage: (i / 6 + 1) + "-" + (i % 6 + 1));
					SystemManagerSingleton.hardFlg = hard == 1;
					string said = game.Run("wait 3");
					Assert.DoesNotContain("exception", said);
					Assert.Equal(GAMESTATUS.START, Game.GetGameStatus());
				}
		}
	}
}
