/*
 * Keeps one garage car model on screen. Instance is set in Awake and cleared in OnDestroy. At
 * Start, RevertBack fetches the view of the current inventory car from GarageManager, loads its
 * resources through AssetsLoader and previews it. If the view is null it falls back to "AStar",
 * while still applying the current car's settings. PreviewCar swaps the displayed model and its
 * resources, and the three-argument overload then copies the settings onto the new view and
 * previews them.
 */
using UnityEngine;

public class GarageCarController : MonoBehaviour
{
	public static GarageCarController Instance { get; private set; }
	public Transform carsRoot;
	public CarBuyableItemView currentCar;
	public CarResources CarResources { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		RevertBack ();
	}

	protected virtual void OnDestroy ()
	{
		Instance = null;
	}

	public void RevertBack ()
	{
		CarBuyableItem carSetting = DataModel.Inventory.CurrentCar;
		var id = carSetting.id;
		GarageManager.Instance.GetCar (id, (car) => {
			if (car != null)
			{
				AssetsLoader.Load<CarResources> (car.Id, car.CarBuyableItem.prefabName, (resources) => {
					PreviewCar (car, carSetting, resources);
					GarageTopText.UpdateView (car);
				});
			}
			else
			{
				// The default car's model is shown, but carSetting still belongs to the player's
				// current car.
				GarageManager.Instance.GetCar ("AStar", defaultCar => {
					AssetsLoader.Load<CarResources> (defaultCar.Id, defaultCar.CarBuyableItem.prefabName, (resources) => {
						PreviewCar (defaultCar, carSetting, resources);
						GarageTopText.UpdateView (defaultCar);
					});
				});
			}
		});
	}

	public void PreviewCar (CarBuyableItemView prefab, CarResources resourcesPrefab)
	{
		// Does nothing for a null prefab or when a car with the same id is already shown, so
		// CarResources stays as it was.
		if (prefab == null || currentCar != null && currentCar.BuyableItem.id == prefab.BuyableItem.id) {
			return;
		}
		DestroyCurrentCar ();
		currentCar = MonoBehaviourExt.Instantiate (prefab);
		currentCar.SetParent(carsRoot, MonoBehaviourExt.ParentType.NoRotation);

		// Resources are parented under the new car so they are removed along with it.
		CarResources = Instantiate (resourcesPrefab) as CarResources;
		CarResources.SetParent (currentCar.transform);
	}

	/// <summary>
	/// Previews car by prefab and setting. Generally only setting should be enough, but due to existence of a default car we need prefabs from user's inventory.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="carSetting">Car setting.</param>
	public void PreviewCar (CarBuyableItemView prefab, CarBuyableItem carSetting, CarResources resourcesPrefab)
	{
		PreviewCar (prefab, resourcesPrefab);
		if (carSetting == null) {
			return;
		}
		currentCar.CarBuyableItem = carSetting;
		carSetting.Preview (currentCar.carResources);
	}

	public void DestroyCurrentCar ()
	{
		if (currentCar == null) {
			return;
		}
		Destroy (currentCar.gameObject);
		// Unity destroys the object at the end of the frame; CarResources is cleared now so
		// callers do not use the old instance.
		CarResources = null;
	}
}
