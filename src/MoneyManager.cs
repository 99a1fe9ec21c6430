using UnityEngine;

/// <summary>
/// In-app purchases through Unibill. A paid product credits its currency amounts (and the fuel tank
/// or VIP bonus it stands for); an unpaid one tells the player.
/// </summary>
public class MoneyManager
{
	static MoneyManager instance;

	public static MoneyManager Instance {
		get { return instance ?? (instance = new MoneyManager ()); }
	}

	MoneyManager ()
	{
		Unibiller.onPurchaseComplete += OnPurchaseComplete;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
		Unibiller.onPurchaseCancelled += OnPurchaseFailed;
		Unibiller.Initialise ();
	}

	public void Purchase (string productId)
	{
		Unibiller.initiatePurchase (productId);
	}

	void OnPurchaseComplete (PurchasableItem item)
	{
		PlayerInfo info = DataModel.PlayerInfo;
		info.Gold += Amount (PriceType.gold, item.Id);
		info.PremiumGold += Amount (PriceType.premium, item.Id);
		if (Constants.Android.IsTankage (item.Id)) {
			((F2PTimeManager)DataModel.FuelManager).IncreaseSize ();
		}
		if (Constants.Android.IsVipUpgrade (item.Id)) {
			info.Gold += Constants.Default.VIP_EXTRA_MONEY;
		}
		info.PaidOnce = true;
		info.MarkAsChanged ();
	}

	void OnPurchaseFailed (PurchasableItem item)
	{
		WindowError.ShowText ();
	}

	static int Amount (PriceType type, string productId)
	{
		VirtualCurrency currency = Unibiller.GetCurrency (type.ToString ());
		return currency != null && currency.mappings.ContainsKey (productId) ? (int)currency.mappings [productId] : 0;
	}
}
