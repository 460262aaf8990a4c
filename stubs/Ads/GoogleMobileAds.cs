// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not the SDK: no ad network is
// reached and nothing is shown. No interstitial is ever filled unless a test's own call sets Fill.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder TagForChildDirectedTreatment(bool tag) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class InterstitialAd
	{
		bool m_Loaded;
		/// <summary>Tests only: whether a load request gets an ad.</summary>
		public static bool Fill;
		/// <summary>Counts of load requests and of ads shown, for tests to read.</summary>
		public static int Requests, Shown;

		public InterstitialAd(string adUnitId) { }
		public bool IsLoaded() => m_Loaded;
		public void LoadAd(AdRequest request)
		{
			Requests++;
			m_Loaded = Fill;
		}
		public void Show()
		{
			if (!m_Loaded) return;
			m_Loaded = false;
			Shown++;
		}
	}

	public class BannerView
	{
		public bool isShowing { get; private set; }
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() => isShowing = true;
		public void Hide() => isShowing = false;
	}
}
