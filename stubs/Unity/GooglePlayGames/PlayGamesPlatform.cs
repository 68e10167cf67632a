// Stand-in for the Google Play Games plug-in: a local platform whose sign-in succeeds; achievements and
// scores are kept in memory and printed (`social:` lines); a leaderboard ranks the scores reported to it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandIn;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool signedIn;
			public bool authenticated { get { return signedIn; } }
			public string userName { get { return signedIn ? "player" : ""; } }
			public string id { get { return signedIn ? "g0001" : ""; } }
			/// <summary>
			/// Sign-in always succeeds here, with no network call. The plug-in signs in to Google
			/// Play Games and can fail.
			/// </summary>
			public void Authenticate(Action<bool> cb) { signedIn = true; Engine.Print("social: signed in"); if (cb != null) cb(true); }
			public void Authenticate(Action<bool, string> cb) { Authenticate(ok => { if (cb != null) cb(ok, ""); }); }
		}
		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public int rank { get; set; }
			public string userID { get; set; }
		}
		class Board : ILeaderboard
		{
			public PlayGamesPlatform owner;
			public string id { get; set; }
			public UserScope userScope { get; set; }
			public TimeScope timeScope { get; set; }
			public UnityEngine.SocialPlatforms.Range range { get; set; }
			public IScore[] scores { get; private set; }
			public IScore localUserScore { get; private set; }
			/// <summary>
			/// Only scores reported in this session are returned, ranked by order and all with the
			/// local user's id, whereas the plug-in loads all players' scores from the service.
			/// </summary>
			public void LoadScores(Action<bool> cb)
			{
				List<long> l;
				if (!owner.boards.TryGetValue(id ?? "", out l)) l = new List<long>();
				var s = new List<IScore>();
				for (int i = 0; i < l.Count; i++) s.Add(new Score { leaderboardID = id, value = l[i], rank = i + 1, userID = owner.user.id });
				scores = s.ToArray();
				localUserScore = s.Count > 0 ? s[0] : new Score { leaderboardID = id, rank = -1 };
				if (cb != null) cb(owner.user.signedIn);
			}
		}

		internal static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { if (instance == null) instance = new PlayGamesPlatform(); return instance; } }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

		readonly User user = new User();
		/// What was reported: achievement id → percent; board id → the player's scores, best first.
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public ILocalUser localUser { get { return user; } }
		public void SignOut() { user.signedIn = false; Engine.Print("social: signed out"); }
		public void ReportScore(long score, string board, Action<bool> cb)
		{
			if (!user.signedIn) { if (cb != null) cb(false); return; }
			List<long> l;
			if (!boards.TryGetValue(board, out l)) boards[board] = l = new List<long>();
			l.Add(score);
			l.Sort((a, b) => b.CompareTo(a));
			Engine.Print("social: score " + score + " to " + board);
			if (cb != null) cb(true);
		}
		public void ReportProgress(string id, double progress, Action<bool> cb) { Achieve(id, old => Math.Max(old, progress), " " + progress, cb); }
		public void IncrementAchievement(string id, int steps, Action<bool> cb) { Achieve(id, old => old + steps, " +" + steps, cb); }
		void Achieve(string id, Func<double, double> next, string said, Action<bool> cb)
		{
			if (!user.signedIn) { if (cb != null) cb(false); return; }
			double old;
			achievements.TryGetValue(id, out old);
			achievements[id] = next(old);
			Engine.Print("social: achievement " + id + said);
			if (cb != null) cb(true);
		}
		/// <summary>
		/// These only print, whereas the plug-in opens the Play Games screens.
		/// </summary>
		public void ShowAchievementsUI() { Engine.Print("social: show achievements"); }
		public void ShowLeaderboardUI() { Engine.Print("social: show leaderboard"); }
		public ILeaderboard CreateLeaderboard() { return new Board { owner = this }; }
	}
}
