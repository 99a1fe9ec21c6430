/*
 * Scene component tying an icon and label to a BuyableItem supplied by subclasses; its editor
 * context menu adds that item straight to the inventory.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public abstract class BuyableItemView : MonoBehaviourExt
{
    public Texture2D icon;
    public string label;

    public abstract BuyableItem BuyableItem { get; }

    public abstract void Preview(CarResources car, bool force = false);

    [ContextMenu("Add to inventory")]
    public void AddCarToInventory()
    {
        DataModel.Inventory.AddItem(BuyableItem);
    }

	public string Id
	{
		get
		{
			return BuyableItem.id;
		}
	}
}
