/*
 * Checks sharing: the tweet button on the finished-stage panel, Line and Google+ posts through
 * SNSShare, and the recorder driven by LobiManager. The tweet and Line paths each run twice. The
 * first run has only the web fallback, giving a url: line. The second runs after
 * game.Player.Install makes the native app present, so android: intent calls appear instead.
 */
using Garvevik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShareTests
	{
		/// <summary>
		/// Path to the tweet button on the panel shown when a stage ends.
		/// </summary>
		const string Tweet = "StageCanvas/GameFinishedPanel/TwitterButton";

		[Fact]
		public void ATweetTakesAScreenshotAndPostsThroughTheTwitterAppOrTheWebIntent()
		{
			var game = new Launch("Stage", stage: "1-1");
			// Signing in first lets the achievement report appear in the transcript.
			Social.localUser.Authenticate(ok => { });
			// DEBUG_CLEAR forces the clear once the 2.1 s intro is over.
			game.Run("wait 2.1; click DEBUG_CLEAR; wait 1");
			string said = game.Run("click " + Tweet + "; click " + Tweet + "; wait 0.5");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "screenshot: "));  // the second click within 2 s is ignored
			Assert.Contains("social: achievement ACHIEVEMENT_ID_26 100", said);
			Assert.Contains("url: http://twitter.com/intent/tweet?text=5000%E8%8E%B7%E5%BE%97", said);  // "5000获得积分！"
			// Exactly one screenshot file is written to the game's data folder, matching the
			// single screenshot: line.
			Assert.True(System.IO.Directory.GetFiles(game.Data, "screenshot_*.png").Length == 1);

			game.Player.Install("com.twitter.android");
			// The 2 s wait puts this click outside the guard window of the earlier one.
			said = game.Run("wait 2; click " + Tweet + "; wait 0.5");
			Assert.Contains("android: android.content.Intent.setPackage(com.twitter.android)", said);
			Assert.Contains("android: android.content.Intent.putExtra(android.intent.extra.TEXT, 5000获得积分！", said);
			Assert.Contains("android: android.app.Activity.startActivity(android.content.Intent.createChooser)", said);
			Assert.DoesNotContain("url:", said);
		}

		[Fact]
		public void ALostLastBossIsTweetedAsAFailure()
		{
			var game = new Launch("Stage", stage: "8-6");
			game.Run("wait 2.1");
			// Polls in half-second steps for up to 40 tries (20 s) until the lost boss fight
			// brings up the tweet button.
			for (int i = 0; i < 40 && GameObject.Find(Tweet) == null; i++) game.Run("wait 0.5");
			Assert.Contains("8-6%E5%A4%B1%E8%B4%A5%E4%BA%86", game.Run("click " + Tweet + "; wait 0.5"));  // "8-6失败了"
		}

		[Fact]
		public void LineAndGooglePlusPostThroughTheBridge()
		{
			var game = new Launch("Title");
			game.Run("wait 0.1");
			// Marks the current transcript length so the Line check only sees output from the
			// calls below; the Google+ check reads the whole transcript.
			int from = game.Output.ToString().Length;
			SNSShare.GetInstance().LineShare("史莱姆", "http://studio.example/");
			SNSShare.GetInstance().GooglePlusShare("史莱姆", "http://studio.example/");
			Assert.Contains("url: http://line.me/R/msg/text/?%E5%8F%B2%E8%8E%B1%E5%A7%86+http%3A%2F%2Fstudio.example%2F", game.Output.ToString().Substring(from));
			Assert.Contains("android: jp.dortedor.GooglePlusExtension.GooglePlusShare(android.app.Activity, 史莱姆, http://studio.example/)", game.Output.ToString());

			game.Player.Install("jp.naver.line.android");
			SNSShare.GetInstance().LineShare("史莱姆", "http://studio.example/");
			// With the Line app installed, the intent calls only show up after the 1.1 s wait, and
			// no web URL is expected.
			string said = game.Run("wait 1.1");
			Assert.Contains("android: android.content.Intent.setPackage(jp.naver.line.android)", said);
			Assert.Contains("android: android.content.Intent.putExtra(android.intent.extra.TEXT, 史莱姆 http://studio.example/)", said);
		}

		[Fact]
		public void TheRecorderStartsPausesOnASceneMoveStopsAndShowsItsPostView()
		{
			var game = new Launch("Splash");
			// The clear count is saved before the splash finishes; the test then expects
			// LobiManager to be enabled.
			SaveDataManager.SetInt("clearCount", 1);
			game.Run("wait 6");
			Assert.True(LobiManager.IsEnabled());
			game.Run("wait 1; click StartButton; wait 1.5");
			Assert.Null(GameObject.Find("LobiButton"));  // it hides itself
			Assert.Contains("lobi: start", game.Run("click DEBUG_Record"));
			Assert.True(LobiManager.isRec && LobiManager.IsRecording());
			// Leaving the scene pauses the recording instead of stopping it; the post view opens
			// on a later visit, and only DEBUG_Stop ends it and clears isRec.
			Assert.Contains("lobi: pause", game.Run("click BackButton; wait 1"));
			Assert.Contains("lobi: post view title=Test description=Test score=0", game.Run("wait 1; click StartButton; wait 1.5; click DEBUG_Share"));
			Assert.Contains("lobi: stop", game.Run("click DEBUG_Stop"));
			Assert.False(LobiManager.isRec);
		}
	}
}
