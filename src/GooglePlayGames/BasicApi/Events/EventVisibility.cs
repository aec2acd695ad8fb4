/*
 * Whether a game event is hidden or revealed; values start at 1.
 */
namespace GooglePlayGames.BasicApi.Events
{
  public enum EventVisibility
  {
    Hidden = 1,
    Revealed = 2
  }
}
