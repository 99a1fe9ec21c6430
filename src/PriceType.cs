/// <summary>Game currency shown next to a store product; the name is the store's currency id.</summary>
public enum PriceType
{
	gold,
	premium,
	other
}
