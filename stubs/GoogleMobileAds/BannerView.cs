// Stand-in for the Google Mobile Ads plugin (no real ads): the banner hands its calls to the
// stand-in ad network.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {

	public class BannerView {

		private IBannerClient client = new AdNetworkClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) {
			client.LoadAd(request);
		}

		public void Destroy() {
			client.DestroyBannerView();
		}
	}
}
