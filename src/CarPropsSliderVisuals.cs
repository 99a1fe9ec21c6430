/*
 * Mirrors the current car's bonus and health on two sliders, refreshing on each car change while
 * enabled.
 */
using UnityEngine;

public class CarPropsSliderVisuals : MonoBehaviour {

	public UISlider slider1;
	public UISlider slider3;

	void Start () {
		carChanged(DataModel.Inventory.CurrentCar);
	}

	void OnEnable () {
		DataModel.Inventory.CarChangedEvent += carChanged;
	}

	void OnDisable () {
        if (!DataModel.IsInitialized)
            return;
        DataModel.Inventory.CarChangedEvent -= carChanged;
	}

	public void carChanged (CarBuyableItem car) {
		// A bonus of 1.5 gives 0.5; a health of 100 gives 0.5.
		slider1.value = car.CarBonus - 1f;
        slider3.value = car.Health / 200f;
	}
}
