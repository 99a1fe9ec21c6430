/*
 * A levelled stat upgrade for one car, with one UpgradeParams entry per level and index 0 as
 * stock. Price, delay, bonus and delta all read the entry chosen by AcceptableLevel, which comes
 * from the current car's upgrade level in DataModel.Inventory, not from any other car.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class UpsBuyableItem : BuyableItem
{
    public string carId;

    public List<UpgradeParams> itemParams = new List<UpgradeParams>();

    public UpsBuyableItem()
    {
    }

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>();
    }

    public override Price Price
    {
        get { return itemParams[AcceptableLevel].price; }
    }

    public override Price DelayCost
    {
        get { return itemParams[AcceptableLevel].delayCost; }
    }

    public override int DelaySeconds
    {
        get { return itemParams[AcceptableLevel].delaySeconds; }
    }

    public override bool CanBeUsed(string carId)
    {
        return carId == this.carId;
    }

    public override float ItemBonus
    {
        get { return itemParams[AcceptableLevel].itemBonus; }
    }

    public float Delta
    {
        get { return itemParams[AcceptableLevel].delta; }
    }

    public int LevelCount
    {
        get
        {
            var car = DataModel.Inventory.CurrentCar;
            // Index of the next level: upgrade level 1 gives 2.
            return car.upgradeLevel[UpgradeIndex] + 1;
        }
    }

    private int AcceptableLevel
    {
        get
        {
            // Once no level remains, this steps back to the last entry: with 4 entries and level
            // 3, LevelCount 4 isn't below 4, so index 3 is read.
            var level = LevelCount;
            if (!IsUpgradeAvailable())
            {
                level--;
            }
            return level;
        }
    }

    public override bool IsUpgradeAvailable()
    {
        return LevelCount < itemParams.Count;
    }

    public override string UpgradeLevel
    {
        get
        {
            if (!IsUpgradeAvailable())
            {
                return Localization.Get("MaxKey");
            }
            // Level 0 shows the stock text and any higher level its number, so upgrade level 2
            // shows "2".
            var level = LevelCount - 1;
            if (level == 0)
            {
                return Localization.Get("StockKey");
            }
            return level.ToString();
        }
    }
}

[Serializable]
public class UpgradeParams : MultiBuyableItemParams
{
    /// <summary>
    /// Amount added to the car's base stat while this level is installed.
    /// </summary>
    public ObscuredFloat delta;

    public UpgradeParams()
    {
    }
}
