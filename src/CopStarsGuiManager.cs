/*
 * Shows the pursuit level as a five-star UISlider, and blinks the slider for about three seconds
 * when a positive level is set, unless flickering is turned off.
 */
using UnityEngine;

public class CopStarsGuiManager : MonoBehaviour {

	public static CopStarsGuiManager instance;
	
	public UISlider starsSlider;
	public UISprite starsSprite;
	
	bool shouldFricker;
	float flickerTimer;
	
	float flickerUpTimer;
    float flickerDownTimer;
    public float flickUpTime = 0.4f;
    public float flickDownTime = 0.2f;

    /// <summary>
    /// Inspector context-menu shortcuts for trying out levels 3 and 1.
    /// </summary>
    [ContextMenu("SetPursuitLevelTest 3")]
    public void SetPursuitLevelTest3()
    {
        this.SetPursuitLevel(3);
    }

    [ContextMenu("SetPursuitLevelTest 1")]
    public void SetPursuitLevelTest1()
    {
        this.SetPursuitLevel(1);
    }


    public void SetPursuitLevel(int newLevel, bool shouldFlickering = true)
    {
		if(newLevel < 0)
			return;
		
		// Five stars fill the whole slider, so level 3 gives 0.6; level 0 empties it without a
		// blink.
		starsSlider.value = newLevel / 5f;
        
		if(newLevel > 0 && shouldFlickering)
		{
			StartFlicker();
		}
    }

    void StartFlicker()
    {
		shouldFricker = true;
		// A restart resets only the overall timer; the up and down timers keep their progress.
		flickerTimer = 0;
    }
    
    void OnEnable()
    {
        instance = this;
        flickerTimer = 0;
    }

	void Start () {
		
	}
	
	void OnDisable()
	{
		instance = null;
	}
	
	void Update () 
	{
		
		if(shouldFricker)
		{
			// While visible, the slider stays up for flickUpTime (0.4 s by default) and then
			// hides; it stays hidden for flickDownTime (0.2 s) and then shows again.
			if(flickerTimer <= 3)
			{
		        flickerTimer += Time.deltaTime;
		        
		        if(starsSlider.alpha <= 0)
		        {
			        flickerDownTimer += Time.deltaTime;
			        if(flickerDownTimer > flickDownTime)
			        {
				        flickerDownTimer = 0;
				        starsSlider.alpha = 1;
			        }
		        }
		        else
		        {
			        flickerUpTimer += Time.deltaTime;
			        if(flickerUpTimer > flickUpTime)
			        {
				        flickerUpTimer = 0;
				        starsSlider.alpha = 0;
			        }
		        }
			    
		    }
		    else
		    {
				// After 3 s of blinking, the slider is left fully visible.
				flickerTimer = 0;
				shouldFricker = false;
				starsSlider.alpha = 1;
		    }
		    
		}
		
	}
	

}
