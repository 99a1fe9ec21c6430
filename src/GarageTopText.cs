/*
 * Fills the garage header for a car view with the uppercase name, tier label and colour, and a
 * single rating number. Owned cars use the player's inventory copy, otherwise the shop item.
 * Static members reach the UI through the instance set in Awake, and RevertView re-runs UpdateView
 * for the current inventory car.
 */
using UnityEngine;

public class GarageTopText : MonoBehaviour
{
	[SerializeField]private UILabel carLabel;
	static private GarageTopText instance;
	public Color[] tierColors;
	public UILabel tierLabel;
	public UILabel carParamsLabel;
	public UITexture tierTexture;

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	public static void UpdateView (BuyableItemView item)
	{
		if (item == null)
			return;
		if (item.BuyableItem.itemType != BuyableItemType.Car)
			return;
		instance.carLabel.text = item.label.ToUpper ();
		Inventory inventory = DataModel.Inventory;
		CarBuyableItem car = inventory.IsCarInInventory(item.Id) ? inventory.GetCar(item.Id) : item.BuyableItem as CarBuyableItem;
		// Rank 1 uses tierColors[0], so the array needs one entry per rank.
		instance.tierTexture.color = instance.tierColors[(int)car.rank-1];
		instance.tierLabel.text = "T" + car.rank;
		instance.UpdateStats (car.MaxSpeed, car.Acceleration, car.Transmission, car.Brakes, car.Health, (int)car.rank);
	}

	public void UpdateStats (float maxSpeed, float acceleration, float transmission, float brakes, float health, int rank)
	{
		// Each term is truncated separately, e.g. acceleration 2.5, transmission 1.2, speed 200,
		// health 90, brakes 0.5 and rank 2 give 25+12+300+30+10+4 = 381.
		int rating = (int)(acceleration * 10) + (int)(transmission * 10) + (int)(maxSpeed * 1.5f) + (int)(health / 3) + (int)(brakes * 20) + rank * rank;
		carParamsLabel.text = rating.ToString ();
	}

	public static void RevertView ()
	{
		var carSetting = DataModel.Inventory.CurrentCar;
		GarageManager.Instance.GetCar (carSetting.id, UpdateView);
	}
}
