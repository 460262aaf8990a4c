/*
 * Shows a smart banner at the top when the ads mode is 0, loading it with the interstitial
 * holder's request, and hides it when this component is disabled.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobJojuljaBanner : MonoBehaviour
{
	public static AdmobJojuljaBanner Instance;

	public BannerView bannerView;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this);
		}
	}

	void Start()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0)
		{
			this.bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Top);

			// Needs the request built in AdmobJojulja.Start; if that has not run yet, the request
			// passed here is null.
			this.bannerView.LoadAd(AdmobJojulja.Instance.request);
			this.bannerView.Show();
		}
	}

	/// <summary>
	/// LoadBanner and ShowBanner use bannerView unchecked, so they rely on Start having created it,
	/// which happens only in ads mode 0.
	/// </summary>
	public void LoadBanner()
	{
		this.bannerView.LoadAd(AdmobJojulja.Instance.request);
		this.bannerView.Show();

	}

	public void ShowBanner()
	{
		this.bannerView.Show();
	}

    public void OnDisable()
    {
        if (this.bannerView != null)
        {
            this.bannerView.Hide();
        }
    }
}
