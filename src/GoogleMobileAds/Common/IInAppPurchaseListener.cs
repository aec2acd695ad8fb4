namespace GoogleMobileAds.Common
{
  // Interface class for external facing in app purchase methods.
  internal interface IInAppPurchaseListener
  {
    /// <summary>
    /// The Fire methods mirror OnInAppPurchaseFinished and IsValidPurchase on
    /// IInAppPurchaseHandler.
    /// </summary>
    void FireOnInAppPurchaseFinished(GoogleMobileAds.Api.IInAppPurchaseResult result);

    bool FireIsValidPurchase(string sku);
  }
}
