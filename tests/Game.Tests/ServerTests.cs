/*
 * Drives the game against a local test server and checks what it does over the network. On first
 * launch the game signs up and later launches only check status. A dead server leaves the game on
 * the title, and the maintenance scene shows its buttons. Some pages need a connection, and the
 * remaining API calls should reach the server. Each test builds a Launch pointed at server.ApiBase
 * and advances it with scripted commands such as wait, click, pause and resume. It then reads the
 * returned transcript or the game's static fields. xUnit makes a new ServerTests per Fact, so
 * every test gets its own server, and Dispose stops it afterwards.
 */
using System.Collections;
using Garvevik;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServerTests : System.IDisposable
	{
		/// <summary>
		/// The field keeps the Server that Start returns, on a port FreePort supplies; Dispose
		/// stops that same object after the test.
		/// </summary>
		readonly Server server = new Server(Server.FreePort(), null).Start();
		public void Dispose() { server.Dispose(); }

		[Fact]
		public void FirstLaunchSignsUpAndTheNextLaunchOnlyChecksStatus()
		{
			var game = new Launch(server: server.ApiBase);
			// Six and a half seconds is the span StartTests uses to get from Splash to Title, so
			// the sign-up round trip has finished before show lists the on-screen texts.
			string said = game.Run("wait 6.5; show");
			string id = SaveDataManager.user_id;
			// The id must be at least nine digits, and the title shows its first nine in groups of
			// three, e.g. 123456789 appears as "123 456 789".
			Assert.Matches("^[0-9]{9,}$", id);
			Assert.Contains("text: TitleCanvas/UserID: ID: " + id.Substring(0, 3) + " " + id.Substring(3, 3) + " " + id.Substring(6, 3), said);

			// the same uuid again: result_code 1 and the same id
			IDictionary again = null;
			// The callback only fires once the game loop runs, so the short wait must come before
			// `again` is read.
			ServerAPI.SignUp(r => again = r);
			game.Run("wait 0.1");
			Assert.Equal("1", again["result_code"].ToString());
			Assert.Equal(id, again["user_id"].ToString());

			// The log is cleared so only the second launch is checked; Again keeps the saved id,
			// so a status check is the single request expected and no second sign-up.
			server.Requests.Clear();
			game.Again(server: server.ApiBase).Run("wait 6.5");
			Assert.Equal(new[] { "game/status_check" }, server.Requests.ToArray());
		}

		[Fact]
		public void WithoutAConnectionTheTitleStaysAndSaysSo()
		{
			// The server is stopped before launching, so ApiBase points at nothing that answers.
			server.Dispose();
			var game = new Launch(server: server.ApiBase);
			string said = game.Run("wait 6.5");
			Assert.Equal("通信连接失败。", SystemManagerSingleton.specailErrorStr);
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.DoesNotContain("exception:", said);
		}

		/// <summary>
		/// Shared setup: a first launch signs up while the server is healthy, then Down is set to
		/// m, and the relaunch must land in the Maintenance scene; the returned Launch is already
		/// in that scene.
		/// </summary>
		Launch ToMaintenance(Server.Maintenance m)
		{
			var first = new Launch(server: server.ApiBase);
			first.Run("wait 6");
			server.Down = m;
			var game = first.Again(server: server.ApiBase);
			game.Run("wait 7.5");
			Assert.Equal("Maintenance", Application.loadedLevelName);
			return game;
		}

		[Fact]
		public void MaintenanceShowsTheMessageAndItsButtons()
		{
			var game = ToMaintenance(new Server.Maintenance { message = "维护中", url = "http://127.0.0.1/store", url_flg = true, url_button = "更新", cancel_button = "" });
			string said = game.Run("show");
			Assert.Contains("text: MaintenanceCanvas/ErrorText: 维护中", said);
			Assert.Contains("text: MaintenanceCanvas/MaintainYesButton/Label: 更新", said);
			// An empty cancel_button means the No button must not appear at all.
			Assert.DoesNotContain("MaintainNoButton", said);
			said = game.Run("click MaintainYesButton; wait 1");
			Assert.Contains("url: http://127.0.0.1/store", said);
			Assert.Equal("Title", Application.loadedLevelName);
		}

		[Fact]
		public void MaintenanceWithShowAlertStaysOrQuits()
		{
			// With show_alert set, Yes keeps the Maintenance scene and No quits the app.
			var game = ToMaintenance(new Server.Maintenance { message = "维护中", url_button = "再试", cancel_button = "关闭", show_alert = true });
			Assert.Contains("scene: Maintenance", game.Run("click MaintainYesButton; wait 1"));
			Assert.Contains("quit", game.Run("click MaintainNoButton; wait 1"));
		}

		[Fact]
		public void MaintenanceNoGoesToTitleAndAResumeAfterTheServerIsBackLeavesMaintenance()
		{
			var game = ToMaintenance(new Server.Maintenance { message = "维护中", url_button = "", cancel_button = "关闭" });
			game.Run("click MaintainNoButton; wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
			// While Down is still set, a resume rechecks and goes back to Maintenance; once Down
			// is cleared, the next pause/resume leaves for Title.
			game.Run("wait 1; resume; wait 1");
			Assert.Equal("Maintenance", Application.loadedLevelName);
			server.Down = null;
			game.Run("pause; resume; wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
		}

		[Fact]
		public void ReviewTermsAndCopyrightOpenTheirPagesOrTheOfflinePanel()
		{
			var game = new Launch("Title", server: server.ApiBase);
			string said = game.Run("wait 1; click ConfigButton; click ReviewButton; click PolicyButton; click CopyRightButton; wait 0.3");
			Assert.Contains("url: " + server.ApiBase.Replace("api/v2/", "store/review"), said);
			Assert.Contains("url: " + ServerManager.GetKiyakuURL(), said);
			Assert.Contains("url: " + ServerManager.GetCopyRightURL(), said);
			foreach (string button in new[] { "ReviewButton", "PolicyButton", "CopyRightButton" })
			{
				// Closes the offline panel left open by the previous round, so each button faces a
				// freshly opened panel; the ?. skips this on the first round when there is none.
				GameObject.Find("TitleCanvas/OfflinePanel/OfflineCloseButton")?.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
				// Each button is clicked while offline, and online is restored in the same script
				// so the next round starts connected.
				said = game.Run("offline; click " + button + "; wait 0.3; online");
				Assert.DoesNotContain("url:", said);
				Assert.NotNull(GameObject.Find("TitleCanvas/OfflinePanel"));
			}
		}

		[Fact]
		public void TheOtherCallsReachTheServerAndPaymentsAreRefused()
		{
			var game = new Launch("Title", server: server.ApiBase);
			game.Run("wait 0.5");
			var answers = new System.Collections.Generic.Dictionary<string, IDictionary>();
			var errors = new System.Collections.Generic.List<string>();
			ServerManager.ResponseOnError fail = e => errors.Add(e.result_code);
			ServerAPI.PlayerName("slime", r => answers["name"] = r, fail);
			// PlayerName has to finish before PlayerLoad is sent, so the loaded player carries the
			// new name.
			game.Run("wait 0.1");
			ServerAPI.PlayerLoad(r => answers["load"] = r, fail);
			ServerAPI.ErrorReport("E1", "desc", "data", r => answers["report"] = r, fail);
			ServerAPI.StageStart(3, r => answers["start"] = r, fail);
			ServerAPI.StageRetry(3, 0, r => answers["retry"] = r, fail);
			ServerAPI.StaminaHeal(1, 0, r => answers["heal"] = r, fail);
			ServerAPI.SNSPostedNotify(1, r => answers["sns"] = r, fail);
			SlimeServerAPI.GetRelationCode(1200, r => answers["relation"] = r, fail);
			// All three payment calls write to answers["pay"], but each is refused with
			// result_code 402, so the key stays unset: eight of the eleven calls answer and errors
			// holds three 402s.
			ServerAPI.PaymentStart("p", 1, 120, r => answers["pay"] = r, fail);
			ServerAPI.PaymentCancel("p", 1, 120, r => answers["pay"] = r, fail);
			ServerAPI.PaymentFinish(1, 0, "p", 1, 120, "info", "sig", r => answers["pay"] = r, fail);
			game.Run("wait 0.1");
			Assert.Equal("slime", ((IDictionary)answers["load"]["player"])["name"]);
			Assert.Equal("3", ((IDictionary)answers["start"]["player"])["stage_id"]);
			// The relation code is expected to end with the number passed in, here -1200.
			Assert.EndsWith("-1200", answers["relation"]["relation_code"].ToString());
			Assert.Equal(8, answers.Count);
			Assert.Equal(new[] { "402", "402", "402" }, errors.ToArray());
		}
	}
}
