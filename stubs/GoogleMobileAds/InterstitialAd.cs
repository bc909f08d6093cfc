// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): there is no ad network here. A loaded ad shows,
// logs a line and is watched to the end (AdClosed); a test's own call can make loading fail.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		/// <summary>
		/// Whether the network fills a request; only a test sets it.
		/// </summary>
		public static bool NetworkFills = true;

		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { loaded = NetworkFills; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			UnityEngine.Debug.Log("[ad] interstitial " + adUnitId + " shown and closed");
			if (AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }

		static void ResetStandIn() { NetworkFills = true; }
	}
}
