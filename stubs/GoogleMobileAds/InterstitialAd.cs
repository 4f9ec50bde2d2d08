// Stand-in for the Google Mobile Ads plugin (no real ads): the interstitial hands its calls to the
// stand-in ad network.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {

	public class InterstitialAd {

		public event EventHandler<EventArgs> OnAdClosed;

		private IInterstitialClient client = new AdNetworkClient();

		public InterstitialAd(string adUnitId) {
			client.CreateInterstitialAd(adUnitId);
			client.OnAdClosed += (sender, args) => {
				if (OnAdClosed != null) {
					OnAdClosed(this, args);
				}
			};
		}

		public void LoadAd(AdRequest request) {
			client.LoadAd(request);
		}

		public bool IsLoaded() {
			return client.IsLoaded();
		}

		public void Show() {
			client.ShowInterstitial();
		}

		public void Destroy() {
			client.DestroyInterstitial();
		}
	}
}
