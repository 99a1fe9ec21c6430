/*
 * Models a garage car as a buyable item and keeps what the player did to it: bought parts and
 * upgrades in boughtItemIds, waiting installs in preparedSlots, installed parts in slots and
 * levels in upgradeLevel. A purchase goes through AddItem, which starts an install timer, then
 * ApplyToSlot, which installs it once the timer has run out or when forced, and recounts the
 * affected stat. Stats are cached in the fields set to -1 and counted lazily on first read. Each
 * upgrade stat starts from its base value and adds the delta of the upgrade in the matching slot,
 * resolved by callback through GarageManager, then pushed to StatsManager when one exists.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using UnityEngine;

[Serializable]
public class CarBuyableItem : PartBuyableItem, ICloneable
{
    public const float NitroValue = 5f;
    public List<string> buyableItemIds;
    public string prefabName;

    /// <summary>
    /// Base stats before upgrades, read as plain floats through the Base properties and replaced
    /// through the set methods.
    /// </summary>
    [SerializeField] private ObscuredFloat baseCarHealth = 100;
    [SerializeField] private ObscuredFloat maxSpeed = 80;
    [SerializeField] private ObscuredFloat acceleration = 9;
    [SerializeField] private ObscuredFloat transmission = 1;
    /// <summary>
    /// Grip has no upgrade slot and is passed to StatsManager unchanged.
    /// </summary>
    public ObscuredFloat grip = 1.05f;
    [SerializeField] private ObscuredFloat brakes = 0.3f;
    [SerializeField] private ObscuredFloat baseCarNitro = 0;
    
    /// <summary>
    /// Installed parts, read by GetIdInSlot at the item type's number and written by ApplyToSlot at
    /// SlotIndex; a null entry is an empty slot.
    /// </summary>
    [SerializeField]private BoughtItem[] slots = new BoughtItem[Constants.Default.SLOTS_COUNT];
    /// <summary>
    /// Bought parts waiting for their install time, one per slot; AddItem fills an entry and
    /// ApplyToSlot clears it on install.
    /// </summary>
    [SerializeField]private BoughtItem[] preparedSlots = new BoughtItem[Constants.Default.SLOTS_COUNT];
    
    /// <summary>
    /// Purchase records with their install times, searched by id in GetBoughtItem.
    /// </summary>
    public List<BoughtItem> boughtItemIds;
    public ObscuredInt rank = 1;      

    /// <summary>
    /// Installed level per upgrade type, 0 for stock; GetUpgradeDelta uses it as the index into an
    /// UpsBuyableItem's itemParams.
    /// </summary>
    public int[] upgradeLevel = new int[Constants.Default.UPGRADE_SLOTS_COUNT];
   
    /// <summary>
    /// Cached stats; a negative value means not counted, so any negative value, including a counted
    /// one, makes the matching getter count again on its next read.
    /// </summary>
    private ObscuredFloat carBonus = -1;
    private ObscuredFloat healthBonus = -1;
    private ObscuredFloat nitroBonus = -1;
    private ObscuredFloat transmissionBonus = -1;
    private ObscuredFloat brakesBonus = -1;
    private ObscuredFloat accelerationBonus = -1;
    private ObscuredFloat maxSpeedBonus = -1;

    public CarBuyableItem()
    {
        itemType = BuyableItemType.Car;
        universal = true;
    }

    public float BaseHealth { get { return baseCarHealth; } }
    public float BaseMaxSpeed { get { return maxSpeed; } }
    public float BaseAcceleration { get { return acceleration; } }
    public float BaseTransmission { get { return transmission; } }
    public float BaseNitro { get { return baseCarNitro; } }
    
    public void setTransmission(float value) { transmission = value; }
    public void setAcceleration(float value) { acceleration = value; }
    public void setMaxSpeed(float value) { maxSpeed = value; }
    public void setHealth(float value) { baseCarHealth = value; }
    public void setBrakes(float value) { brakes = value; }
    public void setNitro(float value) { baseCarNitro = value; }
    public float BaseBrakes { get { return brakes; } }

    public object Clone()
    {
        var result = new CarBuyableItem();
        // The copy is built by loading this car's Save output into a fresh instance.
        result.Load(Save());
        return result;
    }

    public int GetUpgradeLevel(BuyableItemType type)
    {
        // Upgrade types are numbered from 5 on, so type value 5 maps to index 0 and value 7 to
        // index 2.
        return upgradeLevel[(int) type - 5];
    }

    public bool Contains(string id)
    {
        // True for the car's own id or for any bought part or upgrade, installed or not.
        return this.id == id || boughtItemIds.Any(item => item.id == id);
    }

    public string GetIdInSlot(BuyableItemType type)
    {
        // Indexed by the type's numeric value; an empty slot gives null.
        var slot = slots[(int) type];
        return slot == null ? null : slot.id;
    }

    public bool IsInstalled(BuyableItem item)
    {
        // A car counts as installed only when it is this car; any other item when its id is the
        // one in the slot for its type.
        if (item.itemType == BuyableItemType.Car)
        {
            return item.id == id;
        }
        return GetIdInSlot(item.itemType) == item.id;
    }

    public void GetItemInSlot(BuyableItemType type, Action<BuyableItem> callback)
    {
        var id = GetIdInSlot(type);
        // An empty slot answers null at once; otherwise the id is resolved through GarageManager,
        // and the callback gets null when no view is found.
        if (string.IsNullOrEmpty(id))
        {
            callback.CallCallback(null);
            return;
        }
        GarageManager.Instance.GetItem(id, view => callback.CallCallback(view == null ? null : view.BuyableItem));
    }

    private void CountHealth()
    {
        // Starts from the base; if the callback below runs later, Health reads base health until
        // the delta is added.
        healthBonus = baseCarHealth;

        GetUpgradeDelta(BuyableItemType.Health, delta =>
        {
            healthBonus += delta;
            if (StatsManager.instance != null)
            {
                // The freshly counted value is passed directly, while the other stats go through
                // their getters, which count them first if they are uncounted.
                StatsManager.instance.SetParams(MaxSpeed, Acceleration, Transmission, grip, Brakes, healthBonus, rank, Nitro);
            }
        });
    }

    private void CountNitro()
    {
        nitroBonus = baseCarNitro;

        GetUpgradeDelta(BuyableItemType.Nitro, delta =>
        {
            nitroBonus += delta;
            if (StatsManager.instance != null)
            {
                StatsManager.instance.SetParams(MaxSpeed, Acceleration, Transmission, grip, Brakes, healthBonus, rank, Nitro);
            }
        });
    }

    public float Health
    {
        get
        {
            // Triggers the count and returns whatever CountHealth has stored by then.
            if (((float) healthBonus) < 0)
            {
                CountHealth();
            }
            return (float) healthBonus;
        }
    }

    public float Nitro
    {
        get
        {
            if (((float) nitroBonus) < 0)
            {
                CountNitro();
            }
            return nitroBonus;
        }
    }

    public float CarBonus
    {
        get
        {
            // Unlike the upgrade stats, the parts bonus is counted without callbacks, so the first
            // read already returns the full sum.
            if (((float) carBonus) < 0)
            {
                CountBonus();
            }
            return carBonus;
        }
    }

    private void GetUpgradeDelta(BuyableItemType type, Action<float> callback)
    {
        GetItemInSlot(type, item =>
        {
            // An empty slot adds 0.
            if (item == null)
            {
                callback.CallCallback(0);
                return;
            }
            // The slotted item must be an UpsBuyableItem; its delta comes from the entry for this
            // car's level, so level 2 reads itemParams[2].delta and level 0 the stock entry.
            var upsItem = item as UpsBuyableItem;
            callback.CallCallback((float) upsItem.itemParams[upgradeLevel[item.UpgradeIndex]].delta);
        });
    }

    private void CountTransmission()
    {
        transmissionBonus = transmission;

        GetUpgradeDelta(BuyableItemType.Transmission, delta =>
        {
            transmissionBonus += delta;
            if (StatsManager.instance != null)
            {
                StatsManager.instance.SetParams(MaxSpeed, Acceleration, transmissionBonus, grip, Brakes, Health, rank, Nitro);
            }
        });
    }

    public float Transmission
    {
        get
        {
            if (((float) transmissionBonus) < 0)
            {
                CountTransmission();
            }
            return transmissionBonus;
        }
    }

    private void CountBrakes()
    {
        brakesBonus = brakes;

        GetUpgradeDelta(BuyableItemType.Brakes, delta =>
        {
            brakesBonus += delta;
            if (StatsManager.instance != null)
            {
                StatsManager.instance.SetParams(MaxSpeed, Acceleration, Transmission, grip, brakesBonus, Health, rank, Nitro);
            }
        });
    }

    public float Brakes
    {
        get
        {
            if (((float) brakesBonus) < 0)
            {
                CountBrakes();
            }
            return brakesBonus;
        }
    }

    private void CountAcceleration()
    {
        accelerationBonus = acceleration;

        // Acceleration takes its upgrade from the Turbo slot.
        GetUpgradeDelta(BuyableItemType.Turbo, delta =>
        {
            accelerationBonus += delta;
            if (StatsManager.instance != null)
            {
                StatsManager.instance.SetParams(MaxSpeed, accelerationBonus, Transmission, grip, Brakes, Health, rank, Nitro);
            }
        });
    }

    public float Acceleration
    {
        get
        {
            if (((float) accelerationBonus) < 0)
            {
                CountAcceleration();
            }
            return accelerationBonus;
        }
    }

    private void CountBonus()
    {
        // Example: car itemBonus 1 with parts of bonus 1.1 and 0.9 gives 1 + 0.1 + 0 = 1.1. A part
        // below 1 never lowers the total, and empty slots or ids GarageItemsObserver doesn't find
        // are skipped.
        carBonus = itemBonus;

        foreach (var part in slots)
        {
            if (part == null)
            {
                continue;
            }
            var item = GarageItemsObserver.GetItem(part.id);
            if (item == null)
            {
                continue;
            }
            var value = item.bonus - 1;
            carBonus += Mathf.Max(value, 0);
        }
    }

    private void CountMaxSpeed()
    {
        maxSpeedBonus = maxSpeed;

        // Max speed takes its upgrade from the Engine slot.
        GetUpgradeDelta(BuyableItemType.Engine, delta =>
        {
            maxSpeedBonus += delta;
            if (StatsManager.instance != null)
            {
                StatsManager.instance.SetParams(maxSpeedBonus, Acceleration, Transmission, grip, Brakes, Health, rank, Nitro);
            }
        });
    }

    public float MaxSpeed
    {
        get
        {
            if (((float) maxSpeedBonus) < 0)
            {
                CountMaxSpeed();
            }
            return maxSpeedBonus;
        }
    }

    /// <summary>
    /// The bonus of the installed parts is recounted, and only the stat that belongs to the
    /// changed upgrade type. Other slot types leave the other stats as they are.
    /// </summary>
    private void UpdateStats(BuyableItemType itemType)
    {
        CountBonus();
        switch (itemType)
        {
            case BuyableItemType.Health:
                CountHealth();
                break;
            case BuyableItemType.Engine:
                CountMaxSpeed();
                break;
            case BuyableItemType.Turbo:
                CountAcceleration();
                break;
            case BuyableItemType.Transmission:
                CountTransmission();
                break;
            case BuyableItemType.Brakes:
                CountBrakes();
                break;
            case BuyableItemType.Nitro:
                CountNitro();
                break;
        }
    }

    public override bool CanBeUsed(string carId)
    {
        // Cars are not limited by car id, so the universal and carIds check of PartBuyableItem is
        // bypassed.
        return true;
    }

    public override List<ItemProperty> GetProperties()
    {
        // Lists only the car's own bonus, not CarBonus with its parts.
        return new List<ItemProperty>
        {
            new ItemProperty("BonusKey", ((float) itemBonus).PlusPercent())
        };
    }

    public void Preview(CarResources car)
    {
        // Each installed part previews itself onto car with force set; empty slots and ids without
        // a view are skipped.
        foreach (var item in slots)
        {
            if (item == null)
            {
                continue;
            }
            GarageManager.Instance.GetItem(item.id, view =>
            {
                if (view != null)
                {
                    view.Preview(car, true);
                }
            });
        }
    }

    public void AddItem(BuyableItem item)
    {
        var itemId = item.id;
        var boughItem = GetBoughtItem(itemId);
        // A part already bought with no level left is not bought again; an upgrade with levels
        // remaining goes on to start a new wait.
        if (boughItem != null && !item.IsUpgradeAvailable())
        {
            return;
        }

        if (boughItem == null)
        {
            // First purchase: the install time is now plus the item's delay, so a 60-second delay
            // bought at time T finishes at T + 60 s.
            boughItem = new BoughtItem
            {
                id = itemId,
                installDate = DateTime.Now.AddSeconds(item.DelaySeconds)
            };
            boughtItemIds.Add(boughItem);
        }

        // A passed install time belongs to an earlier finished install, so buying the next level
        // restarts the wait from now.
        if (boughItem.installDate < DateTime.Now)
        {
            boughItem.installDate = DateTime.Now.AddSeconds(item.DelaySeconds);
        }

        // Overwrites whatever was waiting in that slot; the item is only queued here and is
        // installed by ApplyToSlot.
        preparedSlots[item.SlotIndex] = boughItem;
    }

    public bool IsPreparing(BuyableItem item)
    {
        // Cars never wait in a slot.
        if (item.itemType == BuyableItemType.Car)
        {
            return false;
        }

        return preparedSlots[item.SlotIndex] != null && preparedSlots[item.SlotIndex].id == item.id;
    }

    public int DelaySecondsForItem(BuyableItem item)
    {
        var boughtItem = GetBoughtItem(item.id);

        if (boughtItem == null)
        {
            return 0;
        }
        // Whole seconds left, truncated and never below 0: 90.7 s left gives 90, and an unbought
        // item gives 0.
        return Math.Max(0, (int) (boughtItem.installDate - DateTime.Now).TotalSeconds);
    }

    public void ApplyToSlot(BuyableItem item, bool force = false)
    {
        var boughtItem = GetBoughtItem(item.id);
        if (boughtItem == null)
        {
            return;
        }
        // Installs when the wait is over or when force skips it; otherwise the slots stay as they
        // are.
        if (boughtItem.installDate <= DateTime.Now || force)
        {
            slots[item.SlotIndex] = boughtItem;

            // Only upgrade types (5 and up) gain a level, and only while levels remain: with 4
            // param entries and level 1, LevelCount 2 is below 4, so the level becomes 2. For an
            // UpsBuyableItem that check uses the current car's level. Slot and level are set
            // before UpdateStats so the recount sees them.
            if ((int) item.itemType >= 5 && item.IsUpgradeAvailable())
            {
                upgradeLevel[item.UpgradeIndex]++;
            }
            preparedSlots[item.SlotIndex] = null;
            UpdateStats(item.itemType);
        }
        else
        {
            var delaySeconds = (int) (boughtItem.installDate - DateTime.Now).TotalSeconds;
            // A notification is scheduled only when more than 20 seconds remain, so short waits
            // get none.
            if (delaySeconds > 20)
            {
                DataModel.pushNotification.ClearAndScheduleLocalNotification(
                    Localization.Get("UpgradeCompletedKey"), delaySeconds);
            }
        }
    }

    public BoughtItem GetBoughtItem(string itemId)
    {
        // The first record with a matching id wins; null when none matches.
        foreach (var boughtItem in boughtItemIds)
        {
            if (boughtItem.id == itemId)
            {
                return boughtItem;
            }
        }
        return null;
    }

    public void UpdateStockParameters(Dictionary<string, object> data)
    {
        // Player-owned state is removed so Load gets only the stock entries and can't replace
        // bought items, slots, timers or levels from this data; the caller's dictionary is changed
        // too.
        data.Remove("slots");
        data.Remove("boughtItemIds");
        data.Remove("preparedSlots");
        data.Remove("upgradeLevel");
        Load(data);
    }
}

/// <summary>
/// Purchase record: which item, and the time its install finishes.
/// </summary>
[Serializable]
public class BoughtItem : SerializableClass
{
    public string id;
    public DateTime installDate;

    public int DelaySeconds
    {
        // Whole seconds until installDate, truncated and clamped at 0, the same as
        // DelaySecondsForItem.
        get { return Math.Max(0, (int) (installDate - DateTime.Now).TotalSeconds); }
    }
}
