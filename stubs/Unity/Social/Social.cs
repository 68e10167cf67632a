// Stand-in for UnityEngine.SocialPlatforms: Social, the local user, leaderboards and achievements.
// The active platform is a local one (GooglePlayGames' stand-in): sign-in succeeds, what is reported is kept,
// printed as `social:` lines, and leaderboards rank the scores reported.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }
	public struct Range { public int from, count; public Range(int f, int c) { from = f; count = c; } }
	public interface IUserProfile { string userName { get; } string id { get; } }
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
	}
	public interface IScore { string leaderboardID { get; } long value { get; } int rank { get; } string userID { get; } }
	public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		UnityEngine.SocialPlatforms.Range range { get; set; }
		IScore[] scores { get; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		ILeaderboard CreateLeaderboard();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active;
		/// <summary>
		/// Unity on Android falls back to its own local platform when Active is unset; here the
		/// first use makes a PlayGamesPlatform the active one, and it stays until Active is set
		/// again.
		/// </summary>
		static ISocialPlatform P { get { if (Active == null) Active = new GooglePlayGames.PlayGamesPlatform(); return Active; } }
		public static ILocalUser localUser { get { return P.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> cb) { P.ReportScore(score, board, cb); }
		public static void ReportProgress(string id, double progress, Action<bool> cb) { P.ReportProgress(id, progress, cb); }
		public static void ShowAchievementsUI() { P.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { P.ShowLeaderboardUI(); }
		public static ILeaderboard CreateLeaderboard() { return P.CreateLeaderboard(); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { UnityStandIn.Engine.Print("social: gamecenter banner " + value); }
		/// Empties the achievements that the local platform keeps.
		public static void ResetAllAchievements(Action<bool> callback) { GooglePlayGames.PlayGamesPlatform.Instance.achievements.Clear(); UnityStandIn.Engine.Print("social: achievements reset"); callback(true); }
	}
}
