/*
 * Covers the Title scene. The start button's route depends on saved progress, and the BGM and SE
 * switches are saved. The support form and logo links fall back to the offline panel, and Escape
 * opens the quit panel. It also checks the title music and cloud scroll. Tests that check saved
 * state call Again to relaunch on the same save.
 */
using System.IO;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class TitleTests
	{
		[Fact]
		public void StartGoesToTheStoryOnANewSaveAndToStageSelectOnceAStageIsCleared()
		{
			var game = new Launch("Title");
			Assert.DoesNotContain("se9", game.Run("click StartButton; wait 0.1"));  // the curtain is still opening
			string said = game.Run("wait 1; click StartButton; wait 1");
			Assert.Contains("se: play se9", said);
			Assert.Contains("scene: Story", said);
			Assert.Equal(0, SystemManagerSingleton.stageNo);

			// With 3 saved clears, Start goes to StageSelect instead of Story.
			SaveDataManager.SetInt("clearCount", 3);
			Assert.Contains("scene: StageSelect", game.Again("Title").Run("wait 1; click StartButton; wait 1"));
		}

		[Fact]
		public void BgmAndSeSwitchesAreSavedAndSilenceTheirSounds()
		{
			var game = new Launch("Title");
			// Both switches are turned off: the BGM sources sit at volume 0 and the button shows
			// bgm_off.
			game.Run("wait 1; click ConfigButton; click BgmButton; click SeButton; wait 1");
			Assert.False(SystemManagerSingleton.bgmFlg);
			Assert.Equal("bgm_off", GameObject.Find("BgmButton").GetComponent<Image>().sprite.name);
			foreach (AudioSource a in Launch.One<SoundPlayer>().GetComponents<AudioSource>())
				if (a.clip != null && a.clip.name.StartsWith("bgm")) Assert.Equal(0f, a.volume);
			// With SE off, the Escape presses and the quit panel's No give no se: lines.
			Assert.DoesNotContain("se:", game.Run("key Escape; key Escape; click BackNoButton"));

			game = game.Again("Title");
			game.Run("wait 1");
			Assert.False(SystemManagerSingleton.bgmFlg);
			Assert.False(SystemManagerSingleton.seFlg);
		}

		[Fact]
		public void SupportOpensTheInquiryFormWithTheUserIdOrTheOfflinePanel()
		{
			var game = new Launch("Title");
			// Both copies of the id are set, so the form URL carries entry_id=123456789.
			SaveDataManager.user_id = "123456789";
			SystemManagerSingleton.userID = "123456789";
			string said = game.Run("wait 1; click ConfigButton; click CSPopUpButton; click CSButton; wait 0.3");
			Assert.Contains("url: https://support.example/inquiry/game/form.php?game_id=garvevik044&entry_id=123456789&", said);
			Assert.DoesNotContain("url:", game.Run("offline; click CSButton; wait 0.3"));
			Assert.True(GameObject.Find("TitleCanvas/OfflinePanel").activeSelf);
			game.Run("key Escape");
			Assert.Null(GameObject.Find("TitleCanvas/CSPopUp"));
		}

		[Fact]
		public void LogosOpenTheirSitesSaveTheClickAndReleaseTheAchievement()
		{
			var game = new Launch("Title");
			game.Run("wait 1; click ConfigButton; click LoginButton");
			// The first logo's page opens only after a short delay, so it shows up in the next
			// transcript alongside the second.
			string said = game.Run("click DortedorButton");
			Assert.DoesNotContain("url:", said);
			said = game.Run("wait 0.3; click GarvevikButton; wait 0.3");
			Assert.Contains("url: http://www.publisher.example/", said);
			Assert.Contains("url: http://www.developer.example/", said);
			Assert.Contains("social: achievement ACHIEVEMENT_ID_01 100", said);
			Assert.Contains("social: achievement ACHIEVEMENT_ID_02 100", said);
			Assert.Equal(1, SaveDataManager.GetInt("dortedorClickFlg"));

			Assert.DoesNotContain("url:", game.Run("offline; click DortedorButton; wait 0.5"));
			Assert.True(GameObject.Find("TitleCanvas/OfflinePanel").activeSelf);

			// the next launch reads the saved flags at Start
			game = game.Again("Title");
			// Signing in before the first frame lets the saved click flags be reported as
			// achievements at Start.
			Social.localUser.Authenticate(ok => { });
			said = game.Run("wait 0.1");
			Assert.Contains("social: achievement ACHIEVEMENT_ID_01 100", said);
			Assert.Contains("social: achievement ACHIEVEMENT_ID_02 100", said);
		}

		[Fact]
		public void EscapeOpensTheQuitPanelOrClosesTheConfigPanel()
		{
			var game = new Launch("Title");
			game.Run("wait 1; click ConfigButton; key Escape");
			// Escape on the open config closes it without opening the quit panel; a second Escape
			// opens it.
			Assert.True(GameObject.Find("TitleCanvas/ConfigPanel") == null);
			Assert.Null(GameObject.Find("TitleCanvas/QuitPanel"));
			game.Run("key Escape");
			Assert.NotNull(GameObject.Find("TitleCanvas/QuitPanel"));
			game.Run("click BackNoButton");
			Assert.Null(GameObject.Find("TitleCanvas/QuitPanel"));
			// The transcript must end with quit, so BackYesButton's quit is the last thing it
			// does.
			Assert.EndsWith("quit\n", game.Run("key Escape; click BackYesButton"));
		}

		[Fact]
		public void TitleMusicPlaysAndTheCloudsWrap()
		{
			var game = new Launch("Title");
			Assert.Contains("bgm: play bgm6_title", game.Output.ToString() + game.Run("wait 0.1"));
			RectTransform cloud = (RectTransform)GameObject.Find("TitleCanvas/Cloud").transform;
			float x = cloud.anchoredPosition.x;
			game.Run("wait 1");
			// The clouds move about 20 units a second, and after 94 s more they have wrapped to a
			// negative x.
			Assert.InRange(cloud.anchoredPosition.x - x, 19f, 21f);
			game.Run("wait 94");
			Assert.True(cloud.anchoredPosition.x < 0);
		}
	}
}
