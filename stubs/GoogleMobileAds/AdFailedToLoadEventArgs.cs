// Stand-in for the Google Mobile Ads plugin (no real ads): the stand-in network never fails to load.
using System;

namespace GoogleMobileAds.Api {

	public class AdFailedToLoadEventArgs : EventArgs {
	}
}
