/*
 * Keeps one persistent interstitial ad holder and builds the child-directed ad request that the
 * banner also uses. Start creates the ad and the request, and loads, only when the ads mode is 0.
 * Every later call checks that mode again before it loads or shows.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobJojulja : MonoBehaviour
{
	public static AdmobJojulja Instance;
	private InterstitialAd interstitial;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
        }
		else
		{
			// Only this component is destroyed; the duplicate's GameObject stays.
			Destroy(this);
		}
	}

	private AdRequest.Builder builder;
	public AdRequest request;

	void Start()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0)
		{
			interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
			builder = new AdRequest.Builder();
			// Public because the banner loads with it. It stays null when the ads mode is not 0.
			request = new AdRequest.Builder()
				.TagForChildDirectedTreatment(true)
				.AddExtra("is_designed_for_families", "true")
				.Build();
			LoadAd();
		}
	}

	public void LoadAd()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0 && !interstitial.IsLoaded())
			interstitial.LoadAd(request);
	}

	public void ShowAdRoutine()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0)
		{
			Instance.ShowAd();
			Instance.LoadAd();
		}
	}

	public int AdCounter;
	/// <summary>
	/// Shows on every second call. The first call moves the counter from 0 to 1, and the second
	/// call shows, reloads and resets it to 0.
	/// </summary>
	public void ShowAdRoutineAccum()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0)
		{
			if (AdCounter == 1)
			{
				ShowAd();
				LoadAd();
				AdCounter = 0;
			}
			else
			{
				AdCounter++;
			}
		}
	}

	public void ShowAd()
	{
		if (LocalDataController.Instance.GetAdsMode() == 0 && interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}
}
