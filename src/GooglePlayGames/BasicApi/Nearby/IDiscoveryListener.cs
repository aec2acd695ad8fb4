namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary> A listener interface for the discovery process.</summary>
  public interface IDiscoveryListener
  {
    /// <summary>
    /// Called when another endpoint on the network is discovered and is
    /// advertising a service we are discovering.
    /// </summary>
    /// <param name="discoveredEndpoint">the details of the discovered endpoint.</param>
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    /// <summary>
    /// Called when an endpoint stops serving a platform service. The endpoint
    /// ID and name should have previously been discovered with
    /// OnEndpointFound.
    /// </summary>
    /// <param name="lostEndpointId">the ID of the endpoint that was lost.</param>
    void OnEndpointLost(string lostEndpointId);
  }
}
