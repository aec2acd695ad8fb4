using UnityEngine;

namespace GooglePlayGames.BasicApi
{
  /// <summary> The source from which data should be retrieved.</summary>
  public enum DataSource
  {
    /// <summary>
    /// Read data from cache if it exists.  Otherwise, retrieve data from the
    /// network.
    /// </summary>
    ReadCacheOrNetwork = 0,

    /// <summary>
    /// Retrieve data from the network only.  This method will fail
    /// if the network is not available.
    /// </summary>
    ReadNetworkOnly = 1
  }
}
