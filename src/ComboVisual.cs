/*
 * Shows the running near-miss combo as a draining slider and label: each appear event refills the
 * slider, each frame drains it, and once it empties the combo is broken through the shared combo
 * manager. It subscribes to the manager's events on start and unsubscribes when the current race
 * finishes or aborts.
 */
using UnityEngine;
public class ComboVisual : MonoBehaviour {
	
	public UISlider slider;
	public UILabel label;

	public float speed = 5f;
	private float _speed = 5f; 
	
	private float fill = 0f;
	private bool combo = false;
	
	public static ComboVisual instance;

	void Start () {
        instance = this;  
		_speed = speed; 
		Race race = DataModel.RaceManager.CurrentRace;
		
		if (race != null)
		{
		    race.RaceStatusChanged += OnRaceComplete;
		}
		
		ComboManager.getInstance().OnNMComboAppear += OnCombo;
	    ComboManager.getInstance().OnNMComboBreak += OnBreak;
		BreakCombo(0); 
	}

    protected virtual void OnDestroy()
    {
        instance = null;
    }

    public void SetCombo(int power)
	{
		combo = true;
		
		fill = 1f;
		
		// power/10 is integer division, so the drain speed doubles only from level 10: level 9
		// gives speed × 1, level 12 gives speed × 2.
		_speed = speed * (1+power/10);
		
		slider.alpha = 1;
		label.text = Localization.Get("COMBOKey")+" x"+power+"!";
		label.alpha = 1; 
	}
	
	public void BreakCombo(int power)
	{
		fill = 0f; 
		combo = false; 
		slider.alpha = 0;
		label.alpha = 0;
	}

	void Update () {
		
		if (fill > 0f)
		{
			fill -= _speed * Time.deltaTime;
				slider.value = fill;
		}
		else if (combo) {
            ComboManager.getInstance().BreakNearMissCombo();
			BreakCombo(0); 
		}
	}

    public void OnCombo(int power)
    {
        SetCombo(power);
    }

    public void OnBreak(int power)
    {
        BreakCombo(power);
    }

	private void OnRaceComplete(Race race)
	{
	    if (race.Status == RaceState.Finished || race.Status == RaceState.Aborted)
		{
		    ComboManager.getInstance().OnNMComboAppear -= this.OnCombo;
		    ComboManager.getInstance().OnNMComboBreak -= this.OnBreak;
		}
	}
}
