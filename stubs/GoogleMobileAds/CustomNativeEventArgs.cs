// Stand-in for the Google Mobile Ads plugin (no real ads): named by IAdLoaderClient; nothing loads native ads.
using System;

namespace GoogleMobileAds.Api {

	public class CustomNativeEventArgs : EventArgs {
	}
}
