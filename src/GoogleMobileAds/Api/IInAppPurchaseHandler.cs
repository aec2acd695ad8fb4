/*
 * App callbacks that validate SKUs and receive finished in-app purchase results.
 */
namespace GoogleMobileAds.Api
{
  public interface IInAppPurchaseHandler
  {
    void OnInAppPurchaseFinished(IInAppPurchaseResult result);

    bool IsValidPurchase(string sku);

    string AndroidPublicKey { get; }
  }
}
