using System;

namespace GooglePlayGames.BasicApi.Multiplayer
{
  /// <summary>
  /// Custom delegate, equivalent to Action except that it has the match and
  /// shouldAutolaunch boolean parameters.
  /// </summary>
  public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
