using UnityEngine;

/// <summary>
/// Элемент меню с покупкой монет.
/// </summary>
public class CoinsBuyButton : MonoBehaviour
{
	/// <summary>
	/// Ключ элемента.
	/// </summary>
	public string key;
	/// <summary>
	/// Тип прайса для лейбла.
	/// </summary>
	public PriceType priceType;
	
	public UILabel costLabel;
	public UILabel gameCostLabel;
	
	// Use this for initialization
	void Start ()
	{
		// Price labels are filled only when the item and its price string exist.
		PurchasableItem item = Unibiller.GetPurchasableItemById (key);
		if (item != null && !string.IsNullOrEmpty (item.localizedPriceString) && costLabel != null) {
			costLabel.text = item.localizedPriceString;
		}
		if (priceType != PriceType.other) {
			VirtualCurrency gold = Unibiller.GetCurrency (priceType.ToString ());
			if (gold != null && gameCostLabel != null) {
			    // Throws if the currency has no mapping for this key.
			    gameCostLabel.text = gold.mappings [key].ToString ();
			}
		}
	}
	
	public void OnClick ()
	{
		MoneyManager.Instance.Purchase (key);
	}
}
