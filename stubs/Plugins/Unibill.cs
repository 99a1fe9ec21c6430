// Stand-in for the Unibill in-app purchase plug-in (no store here): a few products with prices, matched by the last part of their id ("<app id>.vipupgrade"); a purchase fails (unpaid) unless a test sets Unibiller.TestPaid.
using System;
using System.Collections.Generic;
using System.Globalization;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; }
	public decimal priceInLocalCurrency { get; }
	/// <summary>
	/// This is always a dollar sign and invariant digits. The real string comes from the store, in
	/// the buyer's currency.
	/// </summary>
	public string localizedPriceString => "$" + priceInLocalCurrency.ToString(CultureInfo.InvariantCulture);
	public PurchasableItem(string id, decimal price) { Id = id; priceInLocalCurrency = price; }
}

public class VirtualCurrency
{
	public string currencyId { get; }
	public Dictionary<string, decimal> mappings { get; } = new Dictionary<string, decimal>(new Unibiller.ProductIdComparer());
	public VirtualCurrency(string id) => currencyId = id;
}

public static class Unibiller
{
	public class ProductIdComparer : IEqualityComparer<string>
	{
		static string Name(string id) => id.Substring(id.LastIndexOf('.') + 1);
		public bool Equals(string a, string b) => Name(a) == Name(b);
		public int GetHashCode(string id) => Name(id).GetHashCode();
	}

	public static bool TestPaid;
	public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>(new ProductIdComparer()) {
		["increasetankage"] = 0.99m, ["vipupgrade"] = 4.99m, ["upgrade"] = 1.99m, ["gold"] = 0.99m, ["premium"] = 2.99m,
	};
	static readonly Dictionary<string, VirtualCurrency> currencies = new Dictionary<string, VirtualCurrency>(StringComparer.OrdinalIgnoreCase) {
		["gold"] = new VirtualCurrency("gold") { mappings = { ["gold"] = 1000 } },
		["premium"] = new VirtualCurrency("premium") { mappings = { ["premium"] = 50 } },
	};
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete, onPurchaseFailed, onPurchaseCancelled;
	public static void Initialise() => onBillerReady?.Invoke(UnibillState.SUCCESS);
	public static PurchasableItem GetPurchasableItemById(string id) => Prices.TryGetValue(id, out var p) ? new PurchasableItem(id, p) : null;
	public static VirtualCurrency GetCurrency(string currencyId) => currencies.TryGetValue(currencyId, out var c) ? c : null;
	public static void initiatePurchase(string id, string developerPayload = "") => initiatePurchase(GetPurchasableItemById(id) ?? new PurchasableItem(id, 0), developerPayload);
	public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
	{
		if (TestPaid) onPurchaseComplete?.Invoke(item);
		else onPurchaseFailed?.Invoke(item);
	}
}
