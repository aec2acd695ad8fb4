/*
 * Banner contract: create a view from unit id, size and position, then load a request, show, hide
 * or destroy it.
 */
namespace GoogleMobileAds.Common
{
  internal interface IGoogleMobileAdsBannerClient
  {
    void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize,
        GoogleMobileAds.Api.AdPosition position);

    void LoadAd(GoogleMobileAds.Api.AdRequest request);

    void ShowBannerView();

    void HideBannerView();

    void DestroyBannerView();
  }
}
