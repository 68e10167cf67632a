/*
 * Exercises the stage select scene from a save with a given clearCount. It checks which chapters
 * and stages unlock, the chapter popup, and the normal/extra switch. It also checks the mode each
 * start button sets, the story route for first stages and the last boss, map scrolling, progress
 * stamps and Escape handling. WithClears saves the count during a Splash launch and relaunches
 * into the scene under test, so the scene reads that progress when it loads.
 */
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StageSelectTests
	{
		/// <summary>
		/// The count is saved on a Splash launch and Again starts the chosen scene, where
		/// SystemManagerSingleton.clearCount is expected to hold it.
		/// </summary>
		static Launch WithClears(int clearCount, string scene = "StageSelect")
		{
			var first = new Launch("Splash");
			SaveDataManager.SetInt("clearCount", clearCount);
			return first.Again(scene);
		}

		/// <summary>
		/// GameObject.Find only returns active objects, so this tells whether a panel is currently
		/// shown.
		/// </summary>
		static bool Active(string path) { return GameObject.Find(path) != null; }

		[Fact]
		public void ChaptersOpenWithTheSavedProgressAndOpenTheirPopup()
		{
			// Chapters have six stages, so 7 clears finish chapter 1 and one stage of chapter 2:
			// chapter 2 opens, chapter 3 stays locked, and inside chapter 2 stage 2 is playable
			// and stage 3 is not; stageNo is zero-based, 1 for chapter 2.
			var game = WithClears(7);
			Assert.Equal(7, SystemManagerSingleton.clearCount);
			game.Run("wait 0.5");
			Assert.True(GameObject.Find("Chapter2").GetComponent<Button>().interactable);
			Assert.False(GameObject.Find("Chapter3").GetComponent<Button>().interactable);
			// A locked chapter plays no se4 and opens no popup.
			Assert.DoesNotContain("se4", game.Run("click Chapter3; wait 0.5"));
			Assert.False(Active("StageSelectCanvas/SelectPanel/SelectPopup"));
			Assert.Contains("se: play se4", game.Run("click Chapter2; wait 0.5"));
			Assert.Equal(1, SystemManagerSingleton.stageNo);
			Assert.True(Active("StageSelectCanvas/SelectPanel/SelectPopup"));
			Assert.True(GameObject.Find("Stage2").GetComponent<Button>().interactable);
			Assert.False(GameObject.Find("Stage3").GetComponent<Button>().interactable);
		}

		[Fact]
		public void AStageButtonChoosesTheStageAndStartButtonsSetTheMode()
		{
			var game = WithClears(7);
			// Stage2 is picked, yet the endless start is expected to put stageId back to 0.
			string said = game.Run("wait 0.5; click Chapter2; wait 0.5; click Stage2; wait 0.5; click EndlessStartButton; wait 1");
			Assert.Equal(0, SystemManagerSingleton.stageId); // the endless run starts from the chapter's first stage
			Assert.Equal(GAMEMODE.ENDLESS, SystemManagerSingleton.gameMode);
			Assert.Contains("scene: Stage", said);
			// The second run checks that the normal start in chapter 1 sets NORMAL.
			game = game.Again("StageSelect");
			game.Run("wait 0.5; click Chapter1; wait 0.5; click Stage1; wait 0.5; click GameStartButton; wait 1");
			Assert.Equal(GAMEMODE.NORMAL, SystemManagerSingleton.gameMode);
			Assert.Equal("Stage", Application.loadedLevelName);
		}

		[Fact]
		public void ARaisedChapterKeepsOnlyItsOpenStagesAndItsExtraOnlyWhereCleared()
		{
			var game = WithClears(7);
			// Stage6 and extra are chosen in chapter 1, then chapter 2 opens: only its first two
			// stages are open and it isn't cleared, so stageId falls back to 0 and hardFlg is off.
			game.Run("wait 0.5; click Chapter1; wait 0.5; click Stage6; click NormalExtraSwitchButton; click CloseButton; wait 0.5; click Chapter2; wait 0.5");
			Assert.Equal(0, SystemManagerSingleton.stageId);
			Assert.False(SystemManagerSingleton.hardFlg);
			game.Run("click Stage2; click CloseButton; wait 0.5; click Chapter2; wait 0.5");
			Assert.Equal(1, SystemManagerSingleton.stageId);
			SystemManagerSingleton.stageId = 6; // after the ending
			// stageId 6 is past a chapter's last index (0 to 5), so reopening chapter 1 resets it
			// to 0.
			game.Run("click CloseButton; wait 0.5; click Chapter1; wait 0.5");
			Assert.Equal(0, SystemManagerSingleton.stageId);
		}

		[Fact]
		public void AChaptersFirstStageAndTheLastBossStartThroughTheirStoryUntilCleared()
		{
			// With 6 clears, chapter 2's first stage is new and starts through Story.
			var game = WithClears(6);
			Assert.Contains("scene: Story", game.Run("wait 0.5; click Chapter2; wait 0.5; click GameStartButton; wait 1.5"));
			// With 47 clears, 8-6 is open but not cleared, so only Stage6 routes to Story; once
			// clearCount reaches 48 the button switches back to Stage within 0.1 s.
			game = WithClears(47);
			game.Run("wait 0.5; click Chapter8; wait 0.5");
			GameStartButton start = GameObject.Find("GameStartButton").GetComponent<GameStartButton>();
			Assert.Equal("Stage", start.nextScene);
			game.Run("click Stage6; wait 0.1");
			Assert.Equal("Story", start.nextScene);
			SystemManagerSingleton.clearCount = 48;
			game.Run("wait 0.1");
			Assert.Equal("Stage", start.nextScene);
		}

		[Fact]
		public void ComingBackFromAStageOpensThePopupAtOnce()
		{
			var game = WithClears(7);
			// The flag is set after launch but before any frame runs; the scene opens the popup at
			// once and clears the flag.
			SystemManagerSingleton.isPopUpOn = true;
			game.Run("wait 0.1");
			Assert.True(Active("StageSelectCanvas/SelectPanel/SelectPopup"));
			Assert.False(SystemManagerSingleton.isPopUpOn);
		}

		[Fact]
		public void TheExtraSwitchFlipsOnlyWhereTheChapterIsCleared()
		{
			var game = WithClears(7);
			// Chapter 2 isn't cleared with 7 clears, so the switch plays se35, stays normal and
			// shows the locked panel; in the cleared chapter 1 it plays se36 and sets hardFlg.
			string said = game.Run("wait 0.5; click Chapter2; wait 0.5; click NormalExtraSwitchButton");
			Assert.Contains("se: play se35", said);
			Assert.False(SystemManagerSingleton.hardFlg);
			Assert.True(Active("StageSelectCanvas/ExtraLockedPanel"));
			// Escape closes the locked panel before CloseButton closes the popup.
			game.Run("key Escape; click CloseButton; wait 0.5; click Chapter1; wait 0.5");
			Assert.False(Active("StageSelectCanvas/ExtraLockedPanel"));
			Assert.Contains("se: play se36", game.Run("click NormalExtraSwitchButton"));
			Assert.True(SystemManagerSingleton.hardFlg);
		}

		[Fact]
		public void DraggingScrollsTheMapWithinItsEndsAndTheArrowsFollow()
		{
			var game = WithClears(1);
			// A drag of -400 moves the map left of its start, with both arrows shown between the
			// ends; a drag of -5000 stops at x = -685 and hides the right arrow.
			game.Run("wait 0.5; drag -400");
			Assert.True(SystemManagerSingleton.stageSelectBgPosition.x < 685);
			Assert.True(Active("StageSelectCanvas/RightArrow") && Active("StageSelectCanvas/LeftArrow"));
			game.Run("drag -5000");
			Assert.Equal(-685, SystemManagerSingleton.stageSelectBgPosition.x);
			Assert.False(Active("StageSelectCanvas/RightArrow"));
			// After going to Title and back, the map reopens at the saved -685.
			game.Run("key Escape; wait 1; click StartButton; wait 1.5");
			Assert.Equal(-685, ((RectTransform)GameObject.Find("StageSelectCanvas/Map").transform).anchoredPosition.x);
		}

		[Fact]
		public void StampsArrowsAndTheRankingButtonShowTheProgress()
		{
			// 12 clears finish chapters 1 and 2: Stamp2 and Vector2 are expected opaque and the
			// third ones transparent, and the ranking button only shows in the cleared chapter.
			var game = WithClears(12);
			game.Run("wait 0.5; click Chapter2; wait 0.5");
			Assert.Equal(1f, GameObject.Find("Stamp2").GetComponent<Image>().color.a);
			Assert.Equal(0f, GameObject.Find("Stamp3").GetComponent<Image>().color.a);
			Assert.Equal(1f, GameObject.Find("Vector2").GetComponent<Image>().color.a);
			Assert.Equal(0f, GameObject.Find("Vector3").GetComponent<Image>().color.a);
			Assert.True(Active("StageSelectCanvas/SelectPanel/SelectPopup/DisplayRankingButton"));
			game.Run("click CloseButton; wait 0.5; click Chapter3; wait 0.5");
			Assert.False(Active("StageSelectCanvas/SelectPanel/SelectPopup/DisplayRankingButton"));
		}

		[Fact]
		public void EscapeClosesThePopupThenGoesToTitle()
		{
			var game = WithClears(7);
			// The first Escape closes the popup with se23; the next one leaves for Title.
			string said = game.Run("wait 0.5; click Chapter2; wait 0.5; key Escape");
			Assert.Contains("se: play se23", said);
			Assert.False(Active("StageSelectCanvas/SelectPanel/SelectPopup"));
			Assert.Contains("scene: Title", game.Run("wait 0.5; key Escape; wait 1"));
		}
	}
}
