using Billing;

/// <summary>
/// Buys "no ads" from the store. Only a paid answer switches to ads mode 1 and opens the ad
/// characters; an unpaid one changes nothing.
/// </summary>
public class IAPJojulja : Singleton<IAPJojulja>
{
	public string noAdsProductId = "no_ads";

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
