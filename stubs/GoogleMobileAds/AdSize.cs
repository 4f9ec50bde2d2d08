// Stand-in for the Google Mobile Ads plugin (no real ads): only the size the game asks for.
namespace GoogleMobileAds.Api {

	public class AdSize {

		public static readonly AdSize SmartBanner = new AdSize();

		private AdSize() {
		}
	}
}
