/*
 * Pays the selected item's delay cost and, on success, applies the item with force set.
 */
using UnityEngine;

public class ForceDeliveryButton : MonoBehaviour
{
	public BuyButton buyButton;

	void OnClick ()
	{
		var item = BuyButton.Instance.selectedItem;
		// true is passed as BuyWithWindow's only argument; only a Success result applies the item.
		var result = item.DelayCost.BuyWithWindow (true);
		if (result == PurchaseResult.Success) {
			buyButton.FinishApplying (item, true);
		}
	}
}
