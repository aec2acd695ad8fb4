// Stand-in for Unity's Social API (not Unity): calls go to the active platform; before one is
// active, the local user is not signed in and every request fails.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		private class NoUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}

			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}
		}

		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active?.localUser ?? new NoUser(); }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active == null)
			{
				callback(false);
				return;
			}
			Active.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active?.ShowLeaderboardUI();
		}
	}
}
