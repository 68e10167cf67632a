/*
 * Drives the Story scene. Taps page through it under a 0.5 s guard, and the message box hides
 * while a picture changes. It also checks music on a later page, the ending's route to
 * StageSelect, where the skip button leads, and Escape. Launch's stage argument picks which story
 * runs, and without it the opening plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StoryTests
	{
		/// <summary>
		/// Reads the Text at a scene path; Find returns only active objects, so an inactive path
		/// fails here.
		/// </summary>
		static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

		[Fact]
		public void TapsPageThroughTheOpeningWithItsSoundsThenTheTutorialLoads()
		{
			var game = new Launch("Story");
			// 3.2 s covers the entry before the first page is shown.
			game.Run("wait 3.2");
			Assert.Equal("故事0：第一页", Text("StoryCanvas/MessageBox/Message"));
			string said = game.Run("click TapArea; click TapArea");  // the second tap is inside the 0.5 s guard
			Assert.Equal("故事0：第二页", Text("StoryCanvas/MessageBox/Message"));
			Assert.Equal("史莱姆", Text("StoryCanvas/MessageBox/Name"));
			// The third tap comes after the guard and changes the picture, so the box hides until
			// the new page shows.
			said += game.Run("wait 0.5; click TapArea");
			Assert.Contains("se: play se14", said);
			Assert.Null(GameObject.Find("StoryCanvas/MessageBox"));  // hidden while the picture changes
			said = game.Run("wait 1.1");
			Assert.Contains("bgm: play bgm2_menu", said);  // the third message's BGM, after its delay
			Assert.Equal("故事0：第三页", Text("StoryCanvas/MessageBox/Message"));
			Assert.Equal("story0_b", GameObject.Find("StoryCanvas/ImageBoard").GetComponent<Image>().sprite.name);

			game.Run("click MsgBoxOnOffButton");
			Assert.Null(GameObject.Find("StoryCanvas/MessageBox"));
			game.Run("click MsgBoxOnOffButton");
			Assert.Contains("scene: TutorialA", game.Run("click TapArea; wait 1"));
		}

		[Fact]
		public void TheEndingGoesToStageSelectAndASignedInPlayerGetsTheChaptersAchievement()
		{
			var game = new Launch("Story", stage: "3-1");
			Social.localUser.Authenticate(ok => { });
			// Story 3-1 reports ACHIEVEMENT_ID_05 as complete for a signed-in player.
			Assert.Contains("social: achievement ACHIEVEMENT_ID_05 100", game.Run("wait 3.2"));

			game = new Launch("Story", stage: "9-1");
			string said = game.Run("wait 3.2; click TapArea; wait 0.5; click TapArea; wait 5.1; click TapArea; wait 1");  // the ending fades its slime picture for 5 s
			Assert.Contains("scene: StageSelect", said);
			// Leaving the ending resets stageNo to 0.
			Assert.Equal(0, SystemManagerSingleton.stageNo);
		}

		[Fact]
		public void SkipGoesWhereTheStageNumbersSay()
		{
			Assert.Contains("scene: TutorialA", new Launch("Story").Run("wait 0.5; click SkipButton; wait 1"));
			Assert.Contains("scene: StageSelect", new Launch("Story", stage: "9-1").Run("wait 0.5; click SkipButton; wait 1"));
			var game = new Launch("Story", stage: "4-1");
			// Skipping story 4-1 goes into a stage with isTutorial set.
			Assert.Contains("Stage", game.Run("wait 0.5; click SkipButton; wait 1"));
			Assert.True(SystemManagerSingleton.isTutorial);
		}

		[Fact]
		public void EscapeLeavesTheStoryForStageSelectAndTheOpeningForTitle()
		{
			var game = new Launch("Story", stage: "4-3");
			Assert.Contains("scene: StageSelect", game.Run("wait 0.5; key Escape; wait 1"));
			Assert.Equal(0, SystemManagerSingleton.stageNo);
			Assert.Equal(0, SystemManagerSingleton.stageId);
			// Escape from the opening goes to Title instead of StageSelect.
			Assert.Contains("scene: Title", new Launch("Story").Run("wait 0.5; key Escape; wait 1"));
		}
	}
}
