/*
 * Abstract base for parts sold per car: stores price, install delay, delay cost and a bonus, and
 * limits use to listed cars unless the part is universal.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using UnityEngine;

[Serializable]
public abstract class PartBuyableItem : BuyableItem
{
    public string[] carIds;
    public bool universal;

    protected PartBuyableItem()
    {
    }

    public override bool CanBeUsed(string carId)
    {
        // A universal part fits any car; otherwise the id must be in carIds.
        return universal || carIds.Contains(carId);
    }

    [SerializeField] protected Price price = new Price();

    public override Price Price
    {
        get { return price; }
    }

    [SerializeField] protected ObscuredInt delaySeconds = 0;

    [SerializeField] protected Price delayCost = new Price();

    public override Price DelayCost
    {
        get { return delayCost; }
    }

    /// <summary>
    /// Defaults to 1, which adds nothing to a car's bonus, since CarBuyableItem counts only the
    /// amount above 1.
    /// </summary>
    [SerializeField] protected ObscuredFloat itemBonus = 1;

    public override int DelaySeconds
    {
        get { return delaySeconds; }
    }

    public override float ItemBonus
    {
        get { return itemBonus; }
    }

    public void SetPrice(Price _price)
    {
        price = _price;
    }

    public void SetBonus(float _bonus)
    {
        itemBonus = _bonus;
    }
}
