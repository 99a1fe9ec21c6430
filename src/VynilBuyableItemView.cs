/*
 * Scene component whose preview loads this part's texture by name under the view's Id and, once it
 * has loaded, hands it to MaterialManager to apply to the car.
 */
using UnityEngine;

public class VynilBuyableItemView : BuyableItemView
{
    [SerializeField] private VynilBuyableItem buyableItem;
    
    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        AssetsLoader.LoadObj<Texture2D>(Id, buyableItem.textureName, texture =>
        {
            MaterialManager.ChangeVynil(car, texture);
        });
    }
}
