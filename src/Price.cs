/*
 * A price in gold and premium currency that deducts from the player's balance on purchase. Buy
 * picks the currency, CanBuy gates the deduction, and BuyWithWindow adds the matching error window
 * on failure.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class Price : SerializableClass, IComparable<Price>
{
    /// <summary>
    /// Obscured ints keep the amounts masked in memory and convert implicitly to and from int, as
    /// the constructor and CanBuy rely on.
    /// </summary>
    [SerializeField]
    private ObscuredInt gold;
    [SerializeField]
    private ObscuredInt premiumGold;

    public Price()
    {
    }

    public Price(int gold, int premium)
    {
        this.gold = gold;
        this.premiumGold = premium;
    }

    public ObscuredInt Gold
    {
        get { return gold; }
    }

    public string GoldString
    {
        get { return gold.ToString(); }
    }

    public ObscuredInt PremiumGold
    {
        get { return premiumGold; }
    }

    public string PremiumString
    {
        get
        {
            return premiumGold.ToString();
        }
    }

    /// <summary>
    /// Each currency is charged separately; one call never deducts both.
    /// </summary>
    public PurchaseResult Buy(bool premium = false)
    {
        return premium ? BuyForPremium() : BuyForGold();
    }

    private PurchaseResult BuyForGold()
    {
        PurchaseResult result = CanBuy() ? PurchaseResult.Success : PurchaseResult.NotEnoughGold;
        if (result != PurchaseResult.Success)
            return result;
        DataModel.PlayerInfo.Gold -= Gold;
        return PurchaseResult.Success;
    }

    private PurchaseResult BuyForPremium()
    {
        PurchaseResult result = CanBuy(true) ? PurchaseResult.Success : PurchaseResult.NotEnoughPremium;
        if (result != PurchaseResult.Success)
            return result;
        DataModel.PlayerInfo.PremiumGold -= premiumGold;
        return PurchaseResult.Success;
    }

    public PurchaseResult BuyWithWindow(bool premium = false)
    {
        PurchaseResult result = Buy(premium);
        // Both shortfall results share the one not-enough-money window.
        if (result == PurchaseResult.NotEnoughGold || result == PurchaseResult.NotEnoughPremium)
        {
            ME.Windows.Show(ME.Windows.WindowType.NotEnoughMoney);
        }
        if (result == PurchaseResult.WrongType)
        {
            ME.Windows.Show(ME.Windows.WindowType.OkWindow);
        }
        return result;
    }

    public bool CanBuy(bool premium = false)
    {
        PlayerInfo info = DataModel.PlayerInfo;
        // A zero amount in the chosen currency counts as not buyable, so Buy then returns
        // NotEnoughGold or NotEnoughPremium for it.
        return premium ? premiumGold > 0 && info.IsEnoughPremium(premiumGold) : gold > 0 && info.IsEnoughGold(gold);
    }

    public bool IsZero(bool premium = false)
    {
        return premium ? premiumGold == 0 : gold == 0;
    }

    /// <summary>
    /// Orders by gold only, ignoring premium: 100 against 250 gives -150, so the cheaper price
    /// sorts first.
    /// </summary>
    public int CompareTo(Price other)
    {
        return gold - other.gold;
    }
}
