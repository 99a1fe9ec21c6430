/*
 * Drives the garage purchase panel for the selected item. Init fills the title, the property
 * labels and the car stats, and shows the panel. Buy takes the item centred in the scroll view,
 * handles the police-car special case, runs the inventory purchase and reacts to its result.
 * FinishApplying is also called by the install, force-delivery and video buttons through the
 * static Instance or a serialized reference. It applies the item to the current car, plays a
 * sound, saves, refreshes the car preview for visual items and updates the cost view. Instance is
 * set in Awake and cleared in OnDestroy, so it is only valid while this object lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyButton : MonoBehaviour
{
	public ScrollViewLoader scrollView;
	public BuyCostView buyCostView;
	public UILabel labelTitle;
	public AudioClip carBuyClip, carInstallClip;
	public AudioClip vinylBuyClip, paintBuyClip, diskBuyClip, upgradeBuyClip;
	private AudioClip currentClip;
	[SerializeField]
	public List<ItemPropertyView> parameterLabels;
	public Showable root;
	/// <summary>
	/// Item last passed to Init; the install, force-delivery and video buttons act on it.
	/// </summary>
	public BuyableItem selectedItem;
	public static BuyButton Instance { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	public void Init (BuyableItem item)
	{
		selectedItem = item;
		UpdateTitle (item);
		SetTextParameters (item.GetProperties ());
		root.SetState (true);

		Inventory inventory = DataModel.Inventory;
		CarBuyableItem car = inventory.CurrentCar;
		if (item.itemType == BuyableItemType.Car)
		{
			// For a car, stats come from the owned copy if there is one, otherwise from the shop
			// item itself; for other items they come from the current car.
			car = inventory.GetCar(item.id) ?? (item as CarBuyableItem);
		}
		StatsManager.instance.SetParams (car.MaxSpeed, car.Acceleration, car.Transmission, car.grip, car.Brakes, car.Health, (int)car.rank, car.Nitro);
	}

	void UpdateTitle (BuyableItem item)
	{
		// Title is the localized item type name followed by the upgrade level.
		labelTitle.text = Localization.Get (Constants.Translations.KeyForItemType (item.itemType)) + " " + item.UpgradeLevel;
	}

	public void SetCosts (BuyableItem item)
	{
		UpdateTitle (item);
		// Refreshes the centred scroll entry's owned state before the cost view re-reads the
		// inventory.
		scrollView.CenterScrollItemView ().UpdateOwn ();
		buyCostView.Init (item);
	}

	void SetTextParameters (List<ItemProperty> props)
	{
		// Null is treated as empty, which hides every label.
		if (props == null) {
			props = new List<ItemProperty> ();
		}
		for (int i = 0; i < parameterLabels.Count; i++) {
			// Labels beyond the property count are hidden; properties beyond the label count are
			// not shown.
			if (props.Count <= i) {
				parameterLabels [i].SetActive (false);
			} else {
				parameterLabels [i].Init (Localization.Get (props [i].caption), props [i].value);
				parameterLabels [i].SetActive (true);
			}
		}
	}

	public void BuyForGold ()
	{
		Buy (false);
	}

	public void BuyForPremium ()
	{
		Buy (true);
	}

	void Buy (bool premium)
	{
		Inventory inventory = DataModel.Inventory;
		ScrollItemView view = scrollView.CenterScrollItemView ();
		// Without a centred item there is nothing to buy, so the error window is shown instead.
		if (view == null || view.item == null) {
			WindowError.ShowText ();
			return;
		}
		BuyableItem item = view.item.BuyableItem;

		// The police car is not bought while unowned; the button opens the rewards calendar
		// instead.
		if (item.id == "CarPolice" && !inventory.IsCarInInventory ("CarPolice")) {
			ME.Windows.Show (ME.Windows.WindowType.RewardsCalendar);
			return;
		}

		PurchaseResult result = inventory.Purchase (item, premium);
		switch (result) {
		case PurchaseResult.LowLevel:
			WindowError.ShowNoLevel ((int)item.minLevel);
			break;
		case PurchaseResult.NotEnoughGold :
		case PurchaseResult.NotEnoughCash :
		case PurchaseResult.NotEnoughPremium :
			ME.Windows.Show (ME.Windows.WindowType.NotEnoughMoney);
			break;
		case PurchaseResult.Success :
		// An item that is already owned is applied just like a fresh purchase.
		case PurchaseResult.AlreadyInInventory :
			FinishApplying (item);
			break;
		}
		// Runs for every result, so the cost view reflects the state after the attempt.
		SetCosts (item);
	}

	public void FinishApplying (BuyableItem item, bool force = false, bool carInstall = false)
	{
		SaveProperties (item, force, carInstall);

		// Relies on enum order: Color and every type declared after it change the car's look, so
		// the garage model is re-previewed.
		if (item.itemType >= BuyableItemType.Color) {
			BuyableItemView view = scrollView.CenterScrollItemView ().item;
			// Skips the preview if the scroll view has moved to another item since the purchase.
			if (view.BuyableItem == item) {
				view.Preview (GarageCarController.Instance.CarResources, false);
			}
		}

		SetCosts (item);
	}

	void SaveProperties (BuyableItem buyableItem, bool force = false, bool carInstall = false)
	{
		// Cars are not slotted onto the current car; every other type goes into a slot, and force
		// is passed on.
		if (buyableItem.itemType != BuyableItemType.Car)
			DataModel.Inventory.CurrentCar.ApplyToSlot (buyableItem, force);
		switch (buyableItem.itemType) {
		case BuyableItemType.Car:
			// carInstall distinguishes installing an owned car from buying one, which selects a
			// different sound.
			if (carInstall)
				currentClip = carInstallClip;
			else
				currentClip = carBuyClip;
			break;
		case BuyableItemType.Color:
			currentClip = paintBuyClip;
			break;
		case BuyableItemType.Vynil:
			currentClip = vinylBuyClip;
			break;
		case BuyableItemType.Disk:
			currentClip = diskBuyClip;
			break;
		case BuyableItemType.Engine:
		case BuyableItemType.Transmission:
		case BuyableItemType.Turbo:
		case BuyableItemType.Brakes:
		case BuyableItemType.Health:
			currentClip = upgradeBuyClip;
			break;
		}
		// The volume is read from prefs with a default of 1; a stored 0 mutes the purchase sound.
		// Types not listed in the switch keep the clip from the previous call.
		float volume = PlayerPrefs.GetFloat ("sound_volume", 1f);
		if (volume > 0)
			NGUITools.PlaySound (currentClip, volume);
		DataModel.Inventory.SaveCarProperties ();
	}
}
