/*
 * Unity component that holds a CarBuyableItem and connects it to the garage scene: previewing the
 * car, installing a part into it and restoring the look of the installed part.
 */
using UnityEngine;

public class CarBuyableItemView : BuyableItemView
{
    [SerializeField] private CarBuyableItem car;

    public CarResources carResources
    {
        // Read from GarageCarController on each access, so it follows the car currently shown.
        get { return GarageCarController.Instance.CarResources; }
    }

    public override BuyableItem BuyableItem
    {
        get { return car; }
    }

    public CarBuyableItem CarBuyableItem
    {
        get { return car; }
        set { car = value; }
    }

    public override void Preview(CarResources carResource, bool force = false)
    {
        // Uses the player's owned copy of the car when the inventory has one, otherwise the
        // catalog car; the prefab is loaded by name, not taken from the argument.
        var carSetting = DataModel.Inventory.GetCar(Id) ?? CarBuyableItem;

        AssetsLoader.Load<CarResources>(CarBuyableItem.id, CarBuyableItem.prefabName,
            resources => GarageCarController.Instance.PreviewCar(this, carSetting, resources));
    }

    public void Apply(BuyableItem item, bool force = false)
    {
        car.ApplyToSlot(item, force);
    }

    public void Revert(BuyableItem item)
    {
        var id = car.GetIdInSlot(item.itemType);
        // Nothing to undo when the slot already holds this item; otherwise the installed part of
        // that type is previewed again without force.
        if (id == item.id)
        {
            return;
        }
        GarageManager.Instance.GetItem(id, itemView =>
        {
            if (itemView != null)
            {
                itemView.Preview(carResources, false);
            }
        });
    }
}
