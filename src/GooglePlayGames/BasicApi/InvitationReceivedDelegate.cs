/*
 * Handler for an incoming multiplayer invitation, told whether to accept it automatically.
 */
namespace GooglePlayGames.BasicApi
{
  public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
