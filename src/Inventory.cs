/*
 * Holds the player's bought cars, the ids of bought upgrades and the id of the selected car, and
 * handles purchases. Purchase checks ownership first, then level and price. Only on success does
 * it add the item by type and mark the inventory changed. Items that are neither cars nor upgrades
 * are stored on the current car, so whether they count as owned depends on the selected car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory : SaveableMonobehaviour
{
/// <summary>
/// Only the id is stored; CurrentCar resolves it against boughtCars on every read and returns null
/// if no bought car has that id.
/// </summary>
[SerializeField] private string currentCar = "CarAstar";
public List<CarBuyableItem> boughtCars;
public List<string> upgrades;

public event Action<CarBuyableItem> CarChangedEvent;

/// <summary>
/// The callback may run later, so boughtCars and CurrentCar stay at their old values until the
/// asset loads. The new list is in place before CurrentCar is set, so the car changed event
/// already finds the new car.
/// </summary>
public void ResetInventory()
{
    AssetsLoader.Load<CarBuyableItemView>("CarAstar", (CarBuyableItemView carView) => {
        var carClone = carView.CarBuyableItem.Clone() as CarBuyableItem;

        boughtCars = new List<CarBuyableItem> ()
        {
            carClone
        };
        CurrentCar = carClone;
    });
}

public CarBuyableItem CurrentCar
{
    get
    {
        return GetCar(currentCar);
    }
    private set
    {
        currentCar = value.id;
        // Subscribers get the car object that was passed in, while later reads of CurrentCar look
        // the car up again by id.
        CarChangedEvent.CallCallback(value);
    }
}

public CarBuyableItem GetCar(string id) 
{
    foreach (var car in boughtCars) 
    {
        if (car.id == id) 
        {
            return car;
        }
    }
    return null;
}

public bool IsItemInInventory(string id)
{
    // Searches every bought car, unlike IsInInventory, which checks only the current car.
    return boughtCars.Any(car => car.Contains(id));
}

public bool IsCarInInventory(string id)
{
    return boughtCars.Any(carItem => carItem.id == id);
}

public bool IsCarUpgradeInInventory(string id, int level)
{
    var type = GarageManager.GetItemType(id);

    // The id is first mapped to an upgrade type, and that type's level is read from the current
    // car.
    return CurrentCar.GetUpgradeLevel(type) >= level;
}

public bool IsCarUpgradeInInventory(BuyableItemType type, int level)
{
    return CurrentCar.GetUpgradeLevel(type) >= level;  
}

public bool IsUpgradeInInventory(string id)
{
    return upgrades.Contains(id);
}

public bool IsInInventory(BuyableItem item)
{
    if (item.itemType == BuyableItemType.Car)
    {
        return IsCarInInventory(item.id);
    }

    // An item on the current car still counts as not owned while IsUpgradeAvailable is true, so
    // Purchase lets it be bought again.
    return CurrentCar.Contains(item.id) && !item.IsUpgradeAvailable();
}

public void SaveCarProperties()
{
    // Only the id is kept, so CurrentCar later resolves through boughtCars by this car's id.
    CurrentCar = GarageCarController.Instance.currentCar.CarBuyableItem;

    MarkAsChanged();
}

public void AddItem(BuyableItem item)
{
    switch (item.itemType)
    {
        case BuyableItemType.Car:
            AddCar(item as CarBuyableItem);
            break;
        case BuyableItemType.Upgrade:
            AddUpgrade(item.id);
            break;
        default:
            CurrentCar.AddItem(item);
            break;
    }
    MarkAsChanged();
}

void AddCar(CarBuyableItem car)
{
    // Duplicate cars and duplicate upgrade ids are ignored, so adding the same one twice leaves a
    // single entry.
    if (IsCarInInventory(car.id))
    {
        return;
    }
    boughtCars.Add(car);
}
void AddUpgrade(string id)
{
    if (IsUpgradeInInventory(id))
    {
        return;
    }
    upgrades.Add(id);
}

public PurchaseResult Purchase(BuyableItem item, bool premium)
{
    // Ownership is checked before any payment, so an owned item never reaches Buy.
    if (IsInInventory(item))
    {
        return PurchaseResult.AlreadyInInventory;
    }
    var result = TryToPurchase(item, premium);

    if (result != PurchaseResult.Success)
    {
        return result;
        
    }

    // Reached only when Buy reported Success; any other result was returned with the inventory
    // unchanged.
    AddItem(item);
    item.MarkAsBought();

    return result;
}

private PurchaseResult TryToPurchase(BuyableItem item, bool premium)
{
    if (!item.MinLevelOk)
    {
        return PurchaseResult.LowLevel;
    }

    var price = item.Price;
    // The premium flag goes to the price's Buy, and its result is returned unchanged.
    return price.Buy(premium);
}
}
