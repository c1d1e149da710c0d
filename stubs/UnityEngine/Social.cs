// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms as Unity's local platform (a local user,
// best scores kept in memory, the leaderboard printed), and the UnityEngine.UI namespace.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		long value { get; }
		string userID { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		ILeaderboard CreateLeaderboard();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public string id { get { return "local"; } }
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}

		class Score : IScore
		{
			public long value { get; set; }
			public string userID { get; set; }
		}

		class Board : ILeaderboard
		{
			public Local platform;
			public string id { get; set; }
			public IScore[] scores { get; private set; } = new IScore[0];
			public void LoadScores(Action<bool> callback)
			{
				long best;
				scores = id != null && platform.best.TryGetValue(id, out best)
					? new IScore[] { new Score { value = best, userID = platform.user.id } }
					: new IScore[0];
				callback?.Invoke(true);
			}
		}

		readonly User user = new User();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated) { callback?.Invoke(false); return; }
			long old;
			if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
			callback?.Invoke(true);
		}

		public ILeaderboard CreateLeaderboard() { return new Board { platform = this }; }

		public void ShowLeaderboardUI()
		{
			// Writes "leaderboard empty", or one line per board with the local user and that
			// board's best score, to Host.Out instead of showing a leaderboard window.
			if (best.Count == 0) Host.Out.WriteLine("leaderboard empty");
			foreach (KeyValuePair<string, long> kv in best) Host.Out.WriteLine("leaderboard " + kv.Key + ": " + user.id + " " + kv.Value);
		}
	}
}

namespace UnityEngine.UI
{
	// Unity's UI types are not used by the game; this keeps the namespace that two scripts import.
	internal static class Placeholder { }
}
