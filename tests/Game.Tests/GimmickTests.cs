/*
 * Places one gimmick at a time on stage 1-1 through EnemyTests.Fight and checks how it acts on the
 * slime, on enemies and on bombs. The slime starts on cell (2,5), and in cell coordinates y grows
 * upward. Walk moves the slime with flicks and gathers the sounds printed on the way, so a test
 * can check a pickup. The tests read the slime's cell and status, and the objects' flags, after
 * scripted waits. The orb tests vary the seed to see where the orb comes back.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GimmickTests
	{
		static A_Player Slime { get { return Object.FindObjectOfType<A_Player>(); } }

		/// A stage whose one knight comes too late to matter, with the gimmick rows given (x,y,dir,type).
		static Launch On(string gimmicks, string rows = "3000,2,1,2", int seed = 1) { return EnemyTests.Fight(rows, gimmicks, seed); }

		/// Flicks the slime to a cell, x first; gives what was printed on the way.
		static string Walk(Launch game, Vector2 to)
		{
			string said = "";
			// At most 12 flicks, 0.4 s apart, each one cell toward the target, x first; a flick
			// that does not move the slime still uses up a try.
			for (int i = 0; i < 12 && Slime.GetNowUvPos() != to; i++)
			{
				Vector2 at = Slime.GetNowUvPos();
				said += game.Run((at.x < to.x ? "flick right" : at.x > to.x ? "flick left" : at.y < to.y ? "flick up" : "flick down") + "; wait 0.4");
			}
			return said;
		}

		[Fact]
		public void SlipSlidesOneCellFurther()
		{
			// Slip (type 1) on (3,5): one flick right from (2,5) ends on (4,5).
			var game = On("3,5,0,1");
			game.Run("flick right; wait 1");
			Assert.Equal(new Vector2(4, 5), Slime.GetNowUvPos());
		}

		[Fact]
		public void SandSinksTheSlimeAfterThreeSecondsUnlessItMovesOff()
		{
			// Sand (type 2) under the start cell: by 2.5 s the slime is sinking and by 3.5 s it is
			// dead; a flick down at 2.5 s leaves it with no status.
			var game = On("2,5,0,2");
			game.Run("wait 2.5");
			Assert.Equal(NORMALSTATUS.SAND, Slime.GetNormalStatus());
			game.Run("wait 1");
			Assert.Equal(DEADSTATUS.SAND, Slime.GetDeadStatus());

			game = On("2,5,0,2");
			game.Run("wait 2.5; flick down; wait 2");
			Assert.Equal(NORMALSTATUS.NONE, Slime.GetNormalStatus());
		}

		[Fact]
		public void IvyHoldsTheSlimeUntilThreeTaps()
		{
			// Ivy (type 3) at (2,4): the flick down lands on it, and the flick right leaves the
			// slime where it is.
			var game = On("2,4,0,3");
			game.Run("flick down; wait 0.5; flick right; wait 0.5");
			Assert.Equal(new Vector2(2, 4), Slime.GetNowUvPos());
			Assert.Equal(NORMALSTATUS.IVY, Slime.GetNormalStatus());
			string said = game.Run("tap; tap; tap; wait 0.3; flick right; wait 0.5");
			Assert.Contains("se: play se19", said);  // 20 - the taps left
			Assert.Contains("se: play se20", said);
			Assert.Equal(new Vector2(3, 4), Slime.GetNowUvPos());
		}

		[Fact]
		public void AMovePanelTurnsAClown()
		{
			// A move panel (type 4, dir 2) at (4,5) in the path of a clown along row 5; the clown
			// ends in column 4 below row 5, and the slime lives.
			var game = On("4,5,2,4", "30,3,5,5\n3000,2,1,2");
			game.Run("wait 3.5");
			A_Clown clown = Object.FindObjectOfType<A_Clown>();
			Assert.Equal(4, clown.GetNowUvPos().x);
			Assert.True(clown.GetNowUvPos().y < 5);
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
		}

		[Fact]
		public void APoleBlocksTheSlimeAndStopsWitchAndArcher()
		{
			// A pole (type 5) one cell to the right keeps the slime on (2,5); in the same kind of
			// cell it shields the slime from a fireball along its row and from arrows down its
			// column.
			var game = On("3,5,0,5");
			game.Run("flick right; wait 0.5");
			Assert.Equal(new Vector2(2, 5), Slime.GetNowUvPos());
			game = On("4,5,0,5", "30,3,5,3");  // a fireball along row 5 from the right
			game.Run("wait 8");
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
			game = On("2,6,0,5", "30,2,2,4");  // arrows down column 2 from the top
			game.Run("wait 6");
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
		}

		[Fact]
		public void PoisonKillsInTenSecondsUnlessTheHerbIsPickedUpAndTheHerbComesBack()
		{
			// Index 30 of the stage texts is used as stage 6-1's slot; its rows become one late
			// knight and a type-6 gimmick at (1,2).
			var game = new Launch("Stage", stage: "6-1");
			Object.FindObjectOfType<GameManager>().stageText[30] = new TextAsset("3000,2,1,2");
			Object.FindObjectOfType<GameManager>().stageGimickText[30] = new TextAsset("1,2,0,6");
			game.Run("wait 2.1; wait 3");
			Plant herb = Object.FindObjectOfType<Plant>();
			Assert.True(herb.GetFlg());
			string said = Walk(game, herb.GetNowUvPos());
			Assert.Contains("se: play se32", said);
			Assert.False(herb.GetFlg());
			game.Run("wait 2.5");
			// From the pickup, 2.5 + 0.8 + 10.5 = 13.8 s pass before the poison death is checked.
			Assert.True(herb.GetFlg());  // back, maybe at another cell
			game.Run("flick up; wait 0.4; flick down; wait 0.4");
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
			game.Run("wait 10.5");
			Assert.Equal(DEADSTATUS.POISON, Slime.GetDeadStatus());
		}

		[Fact]
		public void LavaBurnsTheSlimeAndSwallowsAPushedBomb()
		{
			// Lava (type 7) on (3,5): flicking right onto it burns the slime and plays se37.
			var game = On("3,5,0,7");
			string said = game.Run("flick right; wait 0.5");
			Assert.Equal(DEADSTATUS.LAVA, Slime.GetDeadStatus());
			Assert.Contains("se: play se37", said);

			game = On("2,6,0,7", "30,3,5,8\n3000,2,1,2");  // the bomb stops in the slime's column at (2,5)
			// Flick down, then flick up pushes the bomb from (2,5) into the lava at (2,6), where
			// it is gone without bursting on the slime.
			game.Run("wait 5; flick down; wait 1.5; flick up; wait 1");
			Assert.Empty(Object.FindObjectsOfType<A_Bomb>());
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
		}

		[Fact]
		public void TheOrbShowsTheAttacksForAWhileAndComesBack()
		{
			// Orb (type 8) at (1,1) with a knight at frame 600; the orb is there at 12.2 s, and
			// taking it sets getOveFlg.
			var game = On("1,1,0,8", "600,3,3,2\n3000,2,1,2");
			Ove orb = Object.FindObjectOfType<Ove>();
			game.Run("wait 12.2");
			Assert.True(orb.GetFlg());
			string said = Walk(game, orb.GetNowUvPos());
			Assert.Contains("se: play se14", said);
			Assert.True(SystemManagerSingleton.getOveFlg);
			Assert.False(orb.GetFlg());
			// getOveFlg is off again within 10.6 s, and the orb is back 2 s later.
			game.Run("flick right; wait 10.6");  // off the orb's cell, where it may come back
			Assert.False(SystemManagerSingleton.getOveFlg);
			game.Run("wait 2");
			Assert.True(orb.GetFlg());
		}

		[Fact]
		public void TheOrbComesBackInEachOfItsThreeCorners()
		{
			// Across seeds 1 to 8, the cells where the orb comes back after being taken are
			// gathered; sorted by x*10+y (11, 16, 66), they must be exactly these three corners.
			var seen = new System.Collections.Generic.HashSet<Vector2>();
			for (int seed = 1; seed <= 8; seed++)
			{
				var game = On("1,1,0,8", seed: seed);
				Walk(game, new Vector2(1, 1));
				game.Run("wait 12.2");
				seen.Add(Object.FindObjectOfType<Ove>().GetNowUvPos());
			}
			Assert.Equal(new[] { new Vector2(1, 1), new Vector2(1, 6), new Vector2(6, 6) }, System.Linq.Enumerable.OrderBy(seen, v => v.x * 10 + v.y));
		}

		[Fact]
		public void WoodBlocksTheSlime()
		{
			// Wood (type 9) one cell to the right keeps the slime on (2,5).
			var game = On("3,5,0,9");
			game.Run("flick right; wait 0.5");
			Assert.Equal(new Vector2(2, 5), Slime.GetNowUvPos());
		}
	}
}
