/*
 * Caches a GarageItem snapshot, holding id, type, price, bonus and label, for each buyable item id
 * GarageManager lists. Start requests every item view asynchronously and adds each non-null one to
 * a dictionary keyed by id. The static GetItem reads through the instance set in Awake and returns
 * null for ids not loaded yet or missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarageItemsObserver : MonoBehaviour
{
	private static GarageItemsObserver instance;
	readonly Dictionary<string, GarageItem> items = new Dictionary<string, GarageItem>();

	void Awake ()
	{
		instance = this;
	}

	protected virtual void OnDestroy ()
	{
		instance = null;
	}

	public static GarageItem GetItem (string id)
	{
		if (instance.items.ContainsKey (id)) {
			return instance.items [id];
		}
		return null;
	}

	void Start ()
	{
		var manager = GarageManager.Instance;
		var items = manager.buyableItems;

		foreach (string item in items) {
			manager.GetItem (item, itemView => {
				if (itemView == null)
					return;
				var gItem = new GarageItem (itemView.BuyableItem);
				gItem.label = itemView.label;
				// Dictionary.Add throws if an id arrives twice, so the listed ids must be unique.
				this.items.Add (item, gItem);
			});
		}
	}

}

/// <summary>
/// Copies the fields it needs from a BuyableItem when it is constructed.
/// </summary>
public class GarageItem
{
	public readonly string id;
	public readonly BuyableItemType itemType;
	public readonly Price price;
	public float bonus;
	public string label;

	public GarageItem (BuyableItem item)
	{
		id = item.id;
		price = item.Price;
		itemType = item.itemType;
		bonus = item.ItemBonus;
	}
}
