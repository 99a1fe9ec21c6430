/*
 * Shows pop-up labels for near misses and near-miss cash from a fixed pool of label slots: a label
 * with zero alpha counts as free, so each call takes the first free slot, makes it visible and
 * restarts its animation. When every slot is visible, the call shows nothing. Cash labels are
 * driven by the current race's money event, subscribed at start.
 */
using UnityEngine;
using ME.Components;

public class guiEffectsManager : MonoBehaviour
{

    public LabelProvider[] NearMissLabels;
    
    public LabelProvider[] CoinsLabels;


	private static guiEffectsManager instance;

	void Start () {
		instance = this;
        DataModel.RaceManager.CurrentRace.NearMissMoneyChangedEvent += ShowCash; 
	}



	protected virtual void OnDestroy()
	{
	    instance = null;
	}

	public static guiEffectsManager getInstance()
	{
		return instance;
	}

	public void NearMiss(int comboValue)
	{
        foreach (var NearMissLabel in this.NearMissLabels)
        {
            if (NearMissLabel.label.alpha == 0f)
            {
            
                NearMissLabel.label.alpha = 1; 
		    NearMissLabel.anim.Stop();
		    NearMissLabel.anim.Play();
		
		    var text = "NEARMISS! ";
		    string color = "ffffff";

		    // Combo levels 2 to 7 each get their own NGUI color tag, levels above 7 reuse the last
		    // one, and lower levels keep the default.
		    switch (comboValue)
		    {
		    case 2:
			    color = "fff77b";
			    break;
		    case 3:
			    color = "fff000";
			    break;
		     case 4:
			    color = "ffa63d";
			    break;
		     case 5:
			    color =	"ff8a00";
			    break;
		    case 6:
			    color =	"ff4e00";							
			    break;
		    case 7:
			    color =	"ff0000";
			    break;
		    
		    }
		
		    if (comboValue > 7 )
		    {
			    color =	"ff0000";
		    }
		
		    text +="[" + color + "]x"+comboValue;

		    NearMissLabel.label.text = text;
            return;
                
            }
            
        }
	}

	public void ShowCash(Race race, int money)
	{
        foreach (var CoinsLabel in this.CoinsLabels)
        {
            if (CoinsLabel.label.alpha == 0f)
            {
            CoinsLabel.label.alpha = 1; 
		    CoinsLabel.anim.Stop();
		    CoinsLabel.anim.Play(); 
            CoinsLabel.label.text = "+" + money;
            
            return;
            }
        }
	}
}
