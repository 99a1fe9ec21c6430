/*
 * Chooses which action block the cost area under the buy panel shows for an item: locked by level,
 * delivery countdown, install, or buy for gold and premium. Init first hides every block and stops
 * any countdown, then checks the cases in priority order and enables exactly one block. While a
 * delivery is pending, a coroutine polls the remaining delay every half second and calls Init
 * again when it reaches zero. SetHeight runs after each choice and moves the premium button
 * depending on which buttons ended up active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyCostView : MonoBehaviour
{
	public GameObject buyRoot;
	public UILabel goldLabel;
	public GameObject goldButton;
	public UILabel premiumGoldLabel;
	public GameObject premiumGoldButton;

	public GameObject installRoot;
	public UILabel installButton;

	public GameObject deliveryRoot;
	public GameObject skipVideo;
	public GameObject deliveryBuy;
	public UILabel deliveryBuyLabel;
	public UILabel deliveryTimeLabel;

	public GameObject lockRoot;
	public UILabel lockLabel;

	public GameObject policeLines;

	public void Init (BuyableItem item)
	{
		DisableAll ();
		CarBuyableItem car = DataModel.Inventory.CurrentCar;
		bool inInventory = DataModel.Inventory.IsInInventory (item);
		// Level only locks an item the player does not own yet.
		bool lvlLocked = !inInventory && !item.MinLevelOk;
		bool canUpgrade = item.IsUpgradeAvailable ();

		if (item.id == "CarPolice") {
			// The police stripes overlay is shown only for the police car while it is still
			// unowned.
			policeLines.SetActive (!inInventory);
		} else {
			policeLines.SetActive (false);
		}

		if (lvlLocked)
		{
			HandleLock ((int)item.minLevel);
			SetHeight();
			return;
		}

		bool preparing = car.IsPreparing (item);
		int delay = car.DelaySecondsForItem (item);
		// Item is bought but not ready: a positive delay shows the delivery countdown, otherwise
		// the install button.
		if (preparing) {
			if (delay > 0)
			{
				HandleDelivery (item);
			}
			else
			{
				HandleInstall (false);
			}
			SetHeight();
			return;
		}

		bool installed = car.IsInstalled (item);
		if (inInventory && preparing && !installed) {
			HandleInstall(installed);
			SetHeight();
			return;
		}

		// Unowned items, and owned ones with an upgrade available, show the buy buttons; owned
		// items without an upgrade fall through to install or installed.
		if (!inInventory || canUpgrade)
		{
			HandleBuy (item);
			SetHeight();
			return;
		}

		HandleInstall (installed);
		SetHeight ();
	}

	void HandleLock (int level)
	{
		lockLabel.text = level.ToString();
		lockRoot.SetActive (true);
	}

	void HandleInstall (bool isInstalled)
	{
		installButton.text = Localization.Get (isInstalled?"InstalledKey":"InstallKey");
		installRoot.SetActive (true);
	}

	void HandleBuy (BuyableItem item)
	{
		// The police car shows only the premium button, relabeled with the localized "get" text,
		// and no gold price.
		if (item.id == "CarPolice") {
			goldButton.SetActive (false);
			premiumGoldLabel.text = Localization.Get ("GetButtonKey");
			premiumGoldButton.SetActive (true);
			buyRoot.SetActive (true);
			return;
		}

		// Each currency button is hidden when the price reports zero for it: IsZero() for gold,
		// IsZero(true) for premium.
		if (item.Price.IsZero ()) {
			goldButton.SetActive (false);
		} else {
			goldButton.SetActive (true);
			goldLabel.text = item.Price.GoldString;
		}
		if (item.Price.IsZero (true)) {
			premiumGoldButton.SetActive (false);
		} else {
			premiumGoldLabel.text = item.Price.PremiumString;
			premiumGoldButton.SetActive (true);
		}
		buyRoot.SetActive (true);
	}

	void HandleDelivery (BuyableItem item)
	{
		// The skip label is formatted with the premium gold amount of the item's delay cost.
		deliveryBuyLabel.text = string.Format (Localization.Get ("SkipDeliveryGoldKey"), item.DelayCost.PremiumGold);
		deliveryRoot.SetActive (true);
		StartCoroutine (TickDelivery (item));
	}

	IEnumerator TickDelivery (BuyableItem item)
	{
		// Polls the bought item's own delay every 0.5 s; once it reaches zero, Init rebuilds the
		// view, which now shows install. DisableAll stops this loop whenever Init runs again.
		var boughtItem = DataModel.Inventory.CurrentCar.GetBoughtItem (item.id);
		while (boughtItem.DelaySeconds > 0) {
			UpdateDeliverTime (boughtItem.DelaySeconds);
			yield return new WaitForSeconds (0.5f);
		}
		Init (item);
	}

	public void UpdateDeliverTime (int delay)
	{
		// Seconds become hh:mm:ss, e.g. 3725 gives 01:02:05.
		deliveryTimeLabel.text = string.Format ("{0:00}:{1:00}:{2:00}", delay / (60 * 60), delay / 60 % 60, delay % 60);
	}

	void SetHeight ()
	{
		var x = premiumGoldButton.transform.localPosition.x;
		// activeInHierarchy is false when a parent is inactive, so this checks what is actually
		// visible. The button is placed at y -510 when it or the delivery buy button shows,
		// otherwise at -410.
		int y = premiumGoldButton.activeInHierarchy || deliveryBuy.activeInHierarchy ? -510 : -410;
		premiumGoldButton.transform.localPosition = new Vector3 (x, y);
	}

	void DisableAll ()
	{
		buyRoot.SetActive (false);
		installRoot.SetActive (false);
		deliveryRoot.SetActive (false);
		lockRoot.SetActive (false);
		StopAllCoroutines ();
	}
}
