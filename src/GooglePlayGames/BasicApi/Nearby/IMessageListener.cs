namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary> A listener interface for receiving messages.</summary>
  public interface IMessageListener
  {
    /// <summary>
    /// Endpoints are identified by string IDs. isReliableMessage reports how the bytes were
    /// delivered.
    /// </summary>
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

    void OnRemoteEndpointDisconnected(string remoteEndpointId);
  }
}
