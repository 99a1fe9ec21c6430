/// <summary>
/// Kinds of garage items. The value is the car's slot: cosmetics from Color, the six upgrades from 5 (Health first),
/// DdShowcase parts the list items drawn by their prefab, and the car has no slot.
/// </summary>
public enum BuyableItemType
{
	Upgrade = 0,
	Color = 1,
	Vynil = 2,
	Disk = 3,
	DdShowcase = 4,
	Health = 5,
	Engine = 6,
	Turbo = 7,
	Transmission = 8,
	Brakes = 9,
	Nitro = 10,
	Car = 11
}
