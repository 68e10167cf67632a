using Garvevik;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DeviceTests
	{
		/// <summary>
		/// Common prefix of the printed Android wrapper calls; each assert appends the method name
		/// and its arguments.
		/// </summary>
		const string Omote = "android: jp.dortedor.omotenashiunity.wrapper.OmotenashiUnity.";

		[Fact]
		public void EachSceneShowsItsAdsAndRemovesThemWhenItGoes()
		{
			var game = new Launch("Title");
			// Output already holds what Title printed while starting, before any Run, so both
			// parts are joined before searching.
			string said = game.Output.ToString() + game.Run("wait 0.1");
			Assert.Contains(Omote + "showAdAutoSize(android.app.Activity, POPUP, , 1, 1)", said);
			Assert.Contains(Omote + "showAdAutoSize(android.app.Activity, BANNER, TOP, 3, 1)", said);
			said = game.Run("wait 1; click StartButton; wait 1.2");
			Assert.Contains("android: jp.dortedor.omotenashiunity.wrapper.OmotenashiUnity.showAdAutoSize.remove()", said);
			Assert.Contains("ad: zucks relative banner show STORY_BANNER", said);
			Assert.Contains(Omote + "showAdAutoSize(android.app.Activity, VSCROLL_ICON, BOTTOM_LEFT, 2, 3)", new Launch("Stage", stage: "1-1").Run("wait 0.1"));
			// A second launch on the first launch's data, straight into Stage; the debug clear
			// then shows the result interstitial.
			Assert.Contains("ad: zucks interstitial show RESULT_INTERSTITIAL", game.Again("Stage").Run("wait 2.1; click DEBUG_CLEAR; wait 1"));
			Assert.Contains("ad: zucks banner hide STAGESELECT_BANNER", new Launch("StageSelect").Run("wait 0.5; key Escape; wait 1"));
		}

		[Fact]
		public void SignUpAndStatusChecksAreMeasured()
		{
			// A local server on a free port, disposed at the end of the block; the first Title
			// launch against it prints a conversion carrying the user_id it saved.
			using (var server = new Server(Server.FreePort(), null).Start())
			{
				var game = new Launch("Title", server: server.ApiBase);
				string said = game.Run("wait 0.5");
				Assert.Contains(Omote + "sendConversion(" + SaveDataManager.user_id + ")", said);
				Assert.Contains(Omote + "sendSession()", said);
				// Relaunching on the same data against the same server sends a session again.
				var again = game.Again("Title", server.ApiBase);
				Assert.Contains(Omote + "sendSession()", again.Run("wait 0.5"));
			}
			var title = new Launch("Title");
			Assert.Contains(Omote + "deleteAppViewerId()", title.Run("wait 0.1; click DEBUG_DelteOmotenashiID"));
			// The platform is static and shared, so finally restores Android for later tests even
			// if the assert fails.
			Application.platform = RuntimePlatform.IPhonePlayer;
			try { Assert.Contains("ad: zucks conversion", title.Run("pause; resume")); }
			finally { Application.platform = RuntimePlatform.Android; }
		}

		[Fact]
		public void TheBackgroundSchedulesThreeComebackNotificationsOfTheReachedChapter()
		{
			var game = new Launch("Title");
			SystemManagerSingleton.clearCount = 13;  // chapter 3
			string said = game.Run("wait 0.1; pause");
			// The schedule lines end in a delay and a count, for example 24h with 1 and 48h with
			// 2; the third notification is matched by its text alone.
			Assert.Contains("scheduleLocalNotification(弓箭手「……好闲……」, ", said);
			Assert.Contains(", 24h, 1)", said);
			Assert.Contains(", 48h, 2)", said);
			Assert.Contains("弓箭手「史莱姆会来、不会来、会来、不会来、会来…」", said);
			// Coming back from the background cancels every scheduled notification.
			Assert.Contains("cancelAllLocalNotification()", game.Run("resume"));
		}

		[Fact]
		public void DebugButtonsChangeTheSavedProgress()
		{
			var game = new Launch("Title");
			// A non-empty id is set first so the delete shows up as the empty string.
			SaveDataManager.user_id = "123456789";
			game.Run("wait 0.1; click DEBUG_DeleteUserID");
			Assert.Equal("", (string)SaveDataManager.user_id);

			game = new Launch("StageSelect");
			// StageSelect is launched, then clearCount is reset to 0, so six debug increments from
			// zero are what unlock Chapter 2's button.
			SystemManagerSingleton.clearCount = 0;
			game.Run("wait 0.6");
			for (int i = 0; i < 6; i++) game.Run("click DEBUG_IncrementClearCount");
			game.Run("wait 0.1");
			Assert.True(GameObject.Find("Chapter2").GetComponent<UnityEngine.UI.Button>().interactable);

			game = new Launch("Stage", stage: "1-3");
			// A debug clear of stage 1-3 saves clearCount 3 and scores at least 5000.
			game.Run("wait 2.1; click DEBUG_CLEAR; wait 1");
			Assert.Equal(3, SaveDataManager.GetInt("clearCount"));
			Assert.True(SystemManagerSingleton.score >= 5000);
		}
	}
}
