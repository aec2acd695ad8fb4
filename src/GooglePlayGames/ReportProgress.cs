using System;

namespace GooglePlayGames
{
  /// <summary>Function to report the progress of a Leadboard or Achievement
  /// update.</summary>
  /// 
  /// <param name="id">Either the achievement or leaderboard.</param>
  /// <param name="progress">The new progress value.</param>
  /// <param name="callback">The callback to call when the call is complete.
  /// </param>
  internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
