using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnemyTests
	{
		/// Stage 1-1 with its rows replaced (frame,dir,lane,type), played with the given commands.
		public static Launch Fight(string rows, string gimmicks = "", int seed = 1)
		{
			// A fixed seed makes the enemy moves repeat from run to run.
			var game = new Launch("Stage", stage: "1-1", seed: seed);
			GameManager gm = Object.FindObjectOfType<GameManager>();
			// Index 0 is the data of stage 1-1; both files are replaced after launch, before the
			// stage reads them.
			gm.stageText[0] = new TextAsset(rows);
			gm.stageGimickText[0] = new TextAsset(gimmicks);
			game.Run("wait 2.1");  // ready, go
			return game;
		}

		static A_Player Slime { get { return Object.FindObjectOfType<A_Player>(); } }

		/// Runs until the board shows the mark (its warning), and gives what it showed.
		static string Until(Launch game, string mark)
		{
			string said = "";
			// Polls for at most 6 s (30 steps of 0.2 s) and returns only the last board shown, so
			// the mark must still be there at that moment.
			for (int i = 0; i < 30 && !said.Contains(mark); i++) said = game.Run("wait 0.2; show");
			return said;
		}

		/// Stays, then dies in the attack; a second slime flicks out of the warned cells and lives.
		static void Dodge(string rows, string warned, string flick, float until)
		{
			var game = Fight(rows);
			Assert.Contains(warned, Until(game, warned));
			// `until` has to reach past the attack, or the slime lives only because nothing has
			// hit yet.
			game.Run("wait " + until);
			Assert.Equal(NORMALSTATUS.DEAD, Slime.GetNormalStatus());

			game = Fight(rows);
			Until(game, warned);
			game.Run("flick " + flick + "; wait " + until);
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());
		}

		[Fact]
		public void Knight() { Dodge("30,2,2,2", "warned (1,6) (1,5) (2,6) (2,5) (3,6) (3,5)", "down", 4); }

		[Fact]
		public void Witch() { Dodge("30,3,5,3", "warned (6,5) (5,5) (4,5) (3,5) (2,5) (1,5)", "down", 6); }

		[Fact]
		public void Archer() { Dodge("30,2,2,4", "warned (2,6) (2,5) (2,4) (2,3) (2,2) (2,1)", "right", 4); }

		/// A clown alone would not keep the stage going: a knight comes later.
		[Fact]
		public void Clown() { Dodge("30,3,5,5\n600,2,1,2", "CLOWN", "down", 6); }

		[Fact]
		public void Paladin() { Dodge("30,3,4,6", "(3,5) (2,5) (1,5)", "down", 4); }

		[Fact]
		public void Ninja() { Dodge("30,1,102,7", "warned (2,2) (2,3) (2,4) (2,5) (2,6)", "right", 4); }

		/// The block where the slime stood when the sage charged.
		[Fact]
		public void Sage() { Dodge("30,2,99,9", "SAGE (2,7) WAIT CHARGE", "right", 4); }
	
		[Fact]
		public void TheBomberThrowsABombThatStopsInTheSlimesColumnAndBurstsInFourDirections()
		{
			// Type 8 is the bomber; the knight at frame 3000 keeps the stage going without
			// reaching the slime.
			var game = Fight("30,3,5,8\n3000,2,1,2");
			game.Run("wait 2; flick down; wait 4.5");
			A_Bomb bomb = Object.FindObjectOfType<A_Bomb>();
			Assert.Equal(new Vector2(2, 5), bomb.GetNowUvPos());
			// Leaving column 2 before the fuse ends keeps the slime out of the burst.
			game.Run("flick right; wait 5");
			Assert.Empty(Object.FindObjectsOfType<A_Bomb>());
			Assert.NotEqual(NORMALSTATUS.DEAD, Slime.GetNormalStatus());

			game = Fight("30,3,5,8\n3000,2,1,2");
			game.Run("wait 2; flick down; wait 4.5");
			// Flicking up into the bomb pushes it one cell, to (2,6), and leaves the slime in
			// column 2.
			Assert.Contains("se: play se31", game.Run("flick up; wait 0.5"));  // pushed
			Assert.Equal(new Vector2(2, 6), Object.FindObjectOfType<A_Bomb>().GetNowUvPos());
			game.Run("wait 5");
			Assert.Equal(DEADSTATUS.ATTACK, Slime.GetDeadStatus());  // the burst runs down column 2
		}

		[Fact]
		public void AnAttackOnTheBombBurstsItBeforeItsFuse()
		{
			var game = Fight("30,3,5,8\n100,2,2,2\n3000,2,1,2");  // a knight attacks (2,5) soon after the bomb stops there
			game.Run("wait 2; flick down; wait 4.5");
			Assert.NotNull(Object.FindObjectOfType<A_Bomb>());
			game.Run("wait 1.5");  // its fuse would run 5 s
			Assert.Empty(Object.FindObjectsOfType<A_Bomb>());
			Assert.Equal(DEADSTATUS.ATTACK, Slime.GetDeadStatus());
		}
	}
}
