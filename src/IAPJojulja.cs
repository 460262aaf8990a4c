using UnityEngine;
using Billing;

/// <summary>
/// Buys "no ads" from the store. Only a paid answer switches to ads mode 1 and opens the ad
/// characters; an unpaid one changes nothing.
/// </summary>
public class IAPJojulja : MonoBehaviour
{
	public static IAPJojulja Instance;

	public string noAdsProductId = "no_ads";

	private void Awake()
	{
		// The first instance persists across scenes, like the other service objects.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(this);
		}
	}

	public void BuyNoAds()
	{
		Store.Buy(noAdsProductId, OnAnswer);
	}

	void OnAnswer(bool paid)
	{
		if (!paid) return;
		LocalDataController.Instance.SetAdsMode(1);
		JungangJojulja._Instance.OpenAdsSet();
	}
}
