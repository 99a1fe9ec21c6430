/*
 * Drives the garage stat sliders: SetParams maps each raw car stat from its fixed range onto a 0
 * to 1 slider, and SetParamDelta previews an upgrade by tweening a second slider to where the stat
 * would land. ClearAddStats hides those preview sliders again. A static instance is published in
 * Start and cleared on destroy for other code to reach; until Start runs it does not point at this
 * object.
 */
using UnityEngine;
using Holoville.HOTween;

public class StatsManager : MonoBehaviour {

    public ScrollViewLoader scrollLoader;
    public GarageTopText topsText;

    public static StatsManager instance;

    /// <summary>
    /// Each vector holds a stat's (min, max) as x and y; the slider's 0 and 1 stand for these ends,
    /// so for speed 70 maps to 0 and 150 to 1.
    /// </summary>
    Vector2 speedValues = new Vector2(70, 150);
    Vector2 accValues = new Vector2(4, 15);
    Vector2 transmissionValues = new Vector2(3, 13);
    Vector2 gripValues = new Vector2(0, 3);
    Vector2 brakesValues = new Vector2(0.1f, 1.2f);
    Vector2 healthValues = new Vector2(50, 140);
    Vector2 nitroValues = new Vector2(0, 15);
    /// <summary>
    /// Seconds each preview tween runs.
    /// </summary>
    float tweenTime = 0.5f;

    public UISlider speedSlider;
    public UISlider accSlider;
    public UISlider transmissionSlider;
    public UISlider gripSlider;
    public UISlider brakesSlider;
    public UISlider healthSlider;
    public UISlider nitroSlider;

    public UISlider deltaNitroSlider;
    public UISlider deltaSpeedSlider;
    public UISlider deltaAccSlider;
    public UISlider deltaTransmissionSlider;
    public UISlider deltaBrakesSlider;
    public UISlider deltaHealthSlider;

	void Start () 
    {
        instance = this;
	}

    protected virtual void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Grip and nitroTime reach only their sliders; the header text gets the other stats plus rank.
    /// </summary>
    public void SetParams (float maxspeed, float acceleration, float transmission, float grip, float brakes, float health, int rank, float nitroTime)
    {
        speedSlider.value = GameSystem.mapRange(speedValues.x, speedValues.y, 0, 1, maxspeed);
        accSlider.value = GameSystem.mapRange(accValues.x, accValues.y, 0, 1, acceleration);
        transmissionSlider.value = GameSystem.mapRange(transmissionValues.x, transmissionValues.y, 0, 1, transmission);
        gripSlider.value = GameSystem.mapRange(gripValues.x, gripValues.y, 0, 1, grip);
        brakesSlider.value = GameSystem.mapRange(brakesValues.x, brakesValues.y, 0, 1, brakes);
        healthSlider.value = GameSystem.mapRange(healthValues.x, healthValues.y, 0, 1, health);
        nitroSlider.value = GameSystem.mapRange(nitroValues.x, nitroValues.y, 0, 1, nitroTime);

        topsText.UpdateStats(maxspeed, acceleration, transmission, brakes, health, rank);

        
    }

    /// <summary>
    /// Zeroes and hides all six preview sliders; grip has no preview slider.
    /// </summary>
    public void ClearAddStats()
    {
        deltaSpeedSlider.value = 0f;
        deltaSpeedSlider.gameObject.SetActive(false);

        deltaAccSlider.value = 0f;
        deltaAccSlider.gameObject.SetActive(false);

        deltaTransmissionSlider.value = 0f;
        deltaTransmissionSlider.gameObject.SetActive(false);

        deltaBrakesSlider.value = 0f;
        deltaBrakesSlider.gameObject.SetActive(false);

        deltaHealthSlider.value = 0f;
        deltaHealthSlider.gameObject.SetActive(false);

        deltaNitroSlider.value = 0f;
        deltaNitroSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each branch checks type separately; only the six listed types show a preview, and any other
    /// type changes nothing.
    /// </summary>
    public void SetParamDelta( BuyableItemType type, float delta)
    {
        CarBuyableItem cItem = DataModel.Inventory.CurrentCar;

        if (type == BuyableItemType.Engine)
        {
            deltaSpeedSlider.gameObject.SetActive(true);
            deltaSpeedSlider.value = 0;

            // Delta is taken as an offset from the base stat, so subtracting what is already
            // installed leaves the change from the current car: with MaxSpeed 115, BaseMaxSpeed
            // 100 and delta 20, delta becomes 5.
            delta -= (cItem.MaxSpeed - cItem.BaseMaxSpeed);
            
            // Turns the main slider back into stat units by calling mapRange with 0 to 1 as the
            // source range; a slider at 0.5 gives 110.
            float currentValueInSlider = GameSystem.mapRange(0, 1, speedValues.x, speedValues.y, speedSlider.value);

            // The preview slider starts at 0 and eases to the target: 110 + 5 = 115 maps to 0.5625
            // over tweenTime.
            HOTween.To(deltaSpeedSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(speedValues.x, speedValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));


        }

        if (type == BuyableItemType.Turbo)
        {
            deltaAccSlider.gameObject.SetActive(true);
            deltaAccSlider.value = 0;

            // Same steps as the engine branch, using acceleration's range and fields.
            delta -= (cItem.Acceleration - cItem.BaseAcceleration);

            float currentValueInSlider = GameSystem.mapRange(0, 1, accValues.x, accValues.y, accSlider.value);

            HOTween.To(deltaAccSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(accValues.x, accValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));

        }

        if (type == BuyableItemType.Transmission)
        {
            deltaTransmissionSlider.gameObject.SetActive(true);
            deltaTransmissionSlider.value = 0;

            delta -= (cItem.Transmission - cItem.BaseTransmission);

            float currentValueInSlider = GameSystem.mapRange(0, 1, transmissionValues.x, transmissionValues.y, transmissionSlider.value);

            HOTween.To(deltaTransmissionSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(transmissionValues.x, transmissionValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));

        }

        if (type == BuyableItemType.Brakes)
        {
            deltaBrakesSlider.gameObject.SetActive(true);
            deltaBrakesSlider.value = 0;

            delta -= (cItem.Brakes - cItem.BaseBrakes);

            float currentValueInSlider = GameSystem.mapRange(0, 1, brakesValues.x, brakesValues.y, brakesSlider.value);

            HOTween.To(deltaBrakesSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(brakesValues.x, brakesValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));

        }

        if (type == BuyableItemType.Health)
        {
            deltaHealthSlider.gameObject.SetActive(true);
            deltaHealthSlider.value = 0;

            delta -= (cItem.Health - cItem.BaseHealth);

            float currentValueInSlider = GameSystem.mapRange(0, 1, healthValues.x, healthValues.y, healthSlider.value);

            HOTween.To(deltaHealthSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(healthValues.x, healthValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));

        }

        if (type == BuyableItemType.Nitro)
        {
            deltaNitroSlider.gameObject.SetActive(true);
            deltaNitroSlider.value = 0;

            delta -= (cItem.Nitro - cItem.BaseNitro);

            float currentValueInSlider = GameSystem.mapRange(0, 1, nitroValues.x, nitroValues.y, nitroSlider.value);

            HOTween.To(deltaNitroSlider, tweenTime, new TweenParms().Prop("value", GameSystem.mapRange(nitroValues.x, nitroValues.y, 0, 1, currentValueInSlider + delta)).Ease(EaseType.EaseInOutSine));
        }
        
    }
}
