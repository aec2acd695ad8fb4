// Stand-in for the Google Mobile Ads plugin (an ad service, not rebuilt): an interstitial loads at
// once, and showing it writes it to the player log and closes it as a user would. A destroyed
// one loads no more.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize { }

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdClosed;
		private string adUnitId;
		private bool loaded, destroyed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = !destroyed;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (loaded)
			{
				Debug.Log("interstitial ad " + adUnitId + " shown");
				AdClosed?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			loaded = false;
			destroyed = true;
		}
	}
}
