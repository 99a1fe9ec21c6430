/*
 * A paint part that picks one of three materials depending on the scene in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ColorBuyableItem : PartBuyableItem
{
    public Material mat;
    public Material lodMat;
    public Material dayLodMat;
    
    public ColorBuyableItem()
    {
        itemType = BuyableItemType.Color;
    }

    public ColorBuyableItem(Material material) : this()
    {
        mat = material;
    }

    /// <summary>
    /// The car shop gets mat, a night scene lodMat, and any other scene dayLodMat, falling back to
    /// mat when dayLodMat isn't set.
    /// </summary>
    public Material MaterialForScene()
    {
        if (Constants.Scenes.IsInCarShop())
        {
            return mat;
        }
        if (Constants.Scenes.IsNightScene())
        {
            return lodMat;
        }
        if (dayLodMat == null)
        {
            return mat;
        }
        return dayLodMat;
    }

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty> {new ItemProperty("BonusKey", ((float) itemBonus).PlusPercent())};
    }
}
