// Stand-in for the ad network behind the Google Mobile Ads plugin: no real ads. An ad "loads" blank
// at once, showing it prints a line, and an interstitial closes right after it is shown.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common {

	public class AdNetworkClient : IBannerClient, IInterstitialClient {

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private string adUnitId;
		// Where a banner sits; null for an interstitial.
		private string bannerPosition;
		private bool loaded;

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			bannerPosition = position.ToString();
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, int x, int y) {
			this.adUnitId = adUnitId;
			bannerPosition = x + "," + y;
		}

		public void CreateInterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			if (OnAdLoaded != null) {
				OnAdLoaded(this, EventArgs.Empty);
			}
			// A banner shows as soon as it has loaded.
			if (bannerPosition != null) {
				ShowBannerView();
			}
		}

		public void ShowBannerView() {
			Debug.Log("Ad: banner " + adUnitId + " shown at " + bannerPosition);
		}

		public void HideBannerView() {
			Debug.Log("Ad: banner " + adUnitId + " hidden");
		}

		public void DestroyBannerView() {
			Debug.Log("Ad: banner " + adUnitId + " removed");
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void ShowInterstitial() {
			loaded = false;
			if (OnAdOpening != null) {
				OnAdOpening(this, EventArgs.Empty);
			}
			Debug.Log("Ad: interstitial " + adUnitId + " shown");
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void DestroyInterstitial() {
			loaded = false;
		}
	}
}
