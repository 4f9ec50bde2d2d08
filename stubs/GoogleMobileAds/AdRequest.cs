// Stand-in for the Google Mobile Ads plugin (no real ads): a request carries nothing.
namespace GoogleMobileAds.Api {

	public class AdRequest {

		private AdRequest() {
		}

		public class Builder {

			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}
}
