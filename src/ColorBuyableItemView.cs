/*
 * Scene component that previews a paint part by animating the car's color to the material chosen
 * for the current scene, passing force on to MaterialManager.
 */
using UnityEngine;

public class ColorBuyableItemView : BuyableItemView
{
    [SerializeField] private ColorBuyableItem buyableItem;

    public void SetBuyableItem(ColorBuyableItem item)
    {
        buyableItem = item;
    }

    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        var mat = buyableItem.MaterialForScene();
        MaterialManager.ChangeColorAnimating(car, mat, force);
    }
}
