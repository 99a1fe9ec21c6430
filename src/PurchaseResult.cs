/// <summary>
/// Outcome of a purchase attempt: success, or the reason it was refused.
/// </summary>
public enum PurchaseResult
{
	Success,
	AlreadyInInventory,
	LowLevel,
	NotEnoughCash,
	NotEnoughGold,
	NotEnoughPremium,
	WrongType
}
