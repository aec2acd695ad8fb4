/*
 * A completed purchase exposing its product id, finalized through FinishPurchase.
 */
namespace GoogleMobileAds.Api
{
  public interface IInAppPurchaseResult
  {
    void FinishPurchase();

    string ProductId { get; }
  }
}
