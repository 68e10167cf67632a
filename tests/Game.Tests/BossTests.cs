/*
 * Plays the boss stages through the in-process player. Each Launch starts a scene on a fresh data
 * folder, and its Run feeds scripted waits, clicks and shows and returns what was printed. The
 * tests then check the shared statics in SystemManagerSingleton and SaveDataManager, the scene
 * objects, and the printed `social:` and `scene:` lines. Stage 1-6 in hard mode covers extra-stage
 * data and saving. Stage 8-6 covers the last boss's hit points, the clear, the ending path and a
 * touch that kills the slime.
 */
using System.Collections.Generic;
using Garvevik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BossTests
	{
		static GameManager Game { get { return Object.FindObjectOfType<GameManager>(); } }

		[Fact]
		public void ExtraStagesReadTheirOwnDataAndTheirClearsAreSavedApart()
		{
			var game = new Launch("Stage", stage: "1-6");
			SystemManagerSingleton.hardFlg = true;
			// Extras 0 to 4 are saved as cleared beforehand, so clearing extra 5 is what the
			// chapter-wide achievement line below follows from.
			for (int i = 0; i < 5; i++) SaveDataManager.SetInt(i + "extraClearFlg", 1);
			Social.localUser.Authenticate(ok => { });
			Assert.Contains("STAGE Ex1-6", game.Run("wait 0.1; show"));
			int entries = 0;
			// Each row's second comma field holds entries split by ';', so rows with 2 and 3
			// entries count 5, and maxEnemyNum is then expected to be 4.
			foreach (string row in System.IO.File.ReadAllLines(System.IO.Path.Combine(SlimePlayer.Scenes.StageData, "Stage1-6Hard.csv"))) entries += row.Split(',')[1].Split(';').Length;
			Assert.Equal(entries - 1, SystemManagerSingleton.maxEnemyNum);
			string said = game.Run("wait 2; click DEBUG_CLEAR; wait 1");
			Assert.True(SystemManagerSingleton.extraClearFlg[5]);
			Assert.Equal(1, SaveDataManager.GetInt("5extraClearFlg"));
			// An extra's clear goes to its own key and leaves the normal clear count at 0.
			Assert.Equal(0, SaveDataManager.GetInt("clearCount"));
			Assert.Contains("social: achievement ACHIEVEMENT_ID_28 100", said);  // the whole chapter's extras
		}

		[Fact]
		public void TheLastBossChasesIsHurtByAttacksAndFallsToClearTheStage()
		{
			// A normal stage's score index, checked first as the contrast to the boss stage's
			// remaining-HP index.
			Assert.Contains("Index: SCORE", new Launch("Stage", stage: "4-5").Run("wait 0.1; show"));
			var game = new Launch("Stage", stage: "8-6");
			Assert.Contains("Index: 魔王剩下的H", game.Run("wait 2.1; show"));
			A_Satan satan = Object.FindObjectOfType<A_Satan>();
			Assert.Equal(100, SystemManagerSingleton.satanHp);
			// arrows down her column hurt her while she waits to move
			var none = new List<GimickBase>();
			// Fires an archer attack downward in the boss's column, read just before the shot,
			// with an empty gimmick list.
			Game.attackManager.InstantiateAP(ACTORTYPE.ARCHER, DIR.DOWN, (int)satan.GetNowUvPos().x, 0, 0, none);
			game.Run("wait 0.5");
			Assert.True(SystemManagerSingleton.satanHp < 100);
			Assert.NotEqual(NORMALSTATUS.DEAD, Object.FindObjectOfType<A_Player>().GetNormalStatus());
			// A second shot takes the 100 hit points to 0 and clears the stage.
			Game.attackManager.InstantiateAP(ACTORTYPE.ARCHER, DIR.DOWN, (int)satan.GetNowUvPos().x, 0, 0, none);
			game.Run("wait 1.2");
			Assert.Equal(0, SystemManagerSingleton.satanHp);
			Assert.True(SystemManagerSingleton.stageClearFlg);
			// The finished panel must be absent 5 s after the clear and present by 6.5 s.
			game.Run("wait 5");
			Assert.Null(GameObject.Find("StageCanvas/GameFinishedPanel"));
			game.Run("wait 1.5");
			Assert.NotNull(GameObject.Find("StageCanvas/GameFinishedPanel"));

			// the ending story, then the stage select
			string said = game.Run("click StageCanvas/GameFinishedPanel/WorldMapButton; wait 1");
			Assert.Contains("scene: Story", said);
			// The story takes three taps, spaced by these waits, before it goes to stage select.
			said = game.Run("wait 3.2; click TapArea; wait 0.5; click TapArea; wait 5.1; click TapArea; wait 1");
			Assert.Contains("scene: StageSelect", said);
		}

		[Fact]
		public void TouchingTheBossKillsTheSlime()
		{
			var game = new Launch("Stage", stage: "8-6");
			game.Run("wait 2.1");
			// Waits in half-second steps, up to 20 s, for the boss to reach the slime, stopping as
			// soon as it is dead.
			for (int i = 0; i < 40 && Object.FindObjectOfType<A_Player>().GetNormalStatus() != NORMALSTATUS.DEAD; i++) game.Run("wait 0.5");
			A_Player slime = Object.FindObjectOfType<A_Player>();
			Assert.Equal(NORMALSTATUS.DEAD, slime.GetNormalStatus());
			// The death happened on the boss's own cell.
			Assert.Equal(slime.GetNowUvPos(), Object.FindObjectOfType<A_Satan>().GetNowUvPos());
		}
	}
}
