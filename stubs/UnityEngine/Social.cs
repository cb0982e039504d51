// Stand-in for Unity's Social API (UnityEngine.Social) and its local platform
// (UnityEngine.SocialPlatforms): the player signs in at once; achievements and scores are kept
// and printed, and the achievements and leaderboard screens print what is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Unlike Unity, where Social.Active is a property typed ISocialPlatform, this is a public
		/// field of the concrete Local type, so a test can swap the platform and read its
		/// achievements and scores dictionaries directly.
		/// </summary>
		public static SocialPlatforms.Local Active = new SocialPlatforms.Local();
		public static SocialPlatforms.LocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		internal string platform;
		public bool authenticated;
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("[" + platform + ": player signed in]");
			callback(true);
		}
	}

	public class Local
	{
		public readonly LocalUser localUser;
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		protected virtual string Name => "Local";

		public Local() { localUser = new LocalUser { platform = Name }; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			Debug.Log("[" + Name + ": achievement " + achievementID + " " + progress + "%]");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("[" + Name + ": score " + score + " on " + board + "]");
			callback(true);
		}

		public void ShowAchievementsUI() =>
			Debug.Log("[" + Name + " achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")) + "]");

		public void ShowLeaderboardUI() =>
			Debug.Log("[" + Name + " leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)) + "]");
	}
}
