// Stand-in for the Google Play Games plugin (a sign-in and leaderboard service, not rebuilt): the
// local user signs in when asked, scores are kept per leaderboard id while signed in, and the
// leaderboard "UI" writes the kept scores to the player log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		private Dictionary<string, long> scores = new Dictionary<string, long>();
		private bool signedIn;

		public static PlayGamesPlatform Instance { get; private set; }

		// An instance that already exists is kept.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = Instance ?? new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			InitializeInstance(null);
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			signedIn = false;
		}

		public ILocalUser localUser
		{
			get { return this; }
		}

		public bool authenticated
		{
			get { return signedIn; }
		}

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				scores[board] = score;
			}
			callback(signedIn);
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	// Types the plugin's vendored files in src/ name; nothing here uses their members.
	public enum ResponseStatus { }

	namespace Events
	{
		public interface IEvent { }
	}

	namespace Multiplayer
	{
		public class TurnBasedMatch { }

		public class Invitation { }
	}

	namespace Nearby
	{
		public class EndpointDetails { }
	}
}
