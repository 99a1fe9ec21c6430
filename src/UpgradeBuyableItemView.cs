/*
 * Scene component for booster purchases; its preview leaves the car unchanged.
 */
using UnityEngine;

public class UpgradeBuyableItemView : BuyableItemView
{
    [SerializeField] private UpgradeBuyableItem buyableItem;

    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }    

    public override void Preview(CarResources car, bool force = false)
    {
    }
}
