/*
 * Scene component whose preview swaps the car's disks for this part's disk transform through
 * MaterialManager.
 */
using UnityEngine;

public class DiskBuyableItemView : BuyableItemView
{
    [SerializeField] private DiskBuyableItem buyableItem;

    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        MaterialManager.ChangeDisk(car, buyableItem.disk);
    }
}
