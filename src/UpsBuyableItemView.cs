/*
 * Scene component that previews an upgrade as a stat change in StatsManager instead of on the car
 * model.
 */
using UnityEngine;

public class UpsBuyableItemView : BuyableItemView
{
    [SerializeField] private UpsBuyableItem upgradeBuyableItem;

    public override BuyableItem BuyableItem
    {
        get { return upgradeBuyableItem; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        var stats = StatsManager.instance;
        var buyButton = BuyButton.Instance;
        // Acts only while the buy button has this item selected; the earlier preview delta is
        // cleared first, and a fully upgraded item shows none.
        if (stats != null && buyButton != null && buyButton.selectedItem == BuyableItem)
        {
            stats.ClearAddStats();
            if (upgradeBuyableItem.IsUpgradeAvailable())
            {
                stats.SetParamDelta(BuyableItem.itemType, upgradeBuyableItem.Delta);
            }
        }
    }
}
