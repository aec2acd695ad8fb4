/*
 * Gender values for an ad request; Unknown is value 0.
 */
namespace GoogleMobileAds.Api
{
  public enum Gender
  {
    Unknown,
    Male,
    Female,
  }
}
