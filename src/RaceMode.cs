/*
 * Drives the in-race HUD for the selected mission. Start may first replace Race.pickRaceMode with
 * a time trial built from custom parameters, and Init then sets traffic, cops and which widgets
 * show. Distance missions follow the race's distance events and finish when the target is reached;
 * time trials finish as failed when the timer runs out. One real-time second after finishing,
 * Update shows the finish window once. Stars rates the result from distance, time and completed
 * goals.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceMode : MonoBehaviour {
    private const float TICK_TIME = 0.5f;
    public GameObject root;
    public UILabel distanceGUI;
    public UISlider distanceSlider;
    public CopStarsGuiManager copsManager;
    public TimeTrialTimer trialTimer;
    public UISlider copSlider;
    public Color successColor = Color.green;
    public Color failColor = Color.red;

    private float elapsedTime;

    float kilometersNow;
    PickRaceMode pickRace;
    private bool finished;
    bool called;
    float finishTime;

    /// <summary>
    /// Static so that the static Stars property can read it; Start resets it for each race.
    /// </summary>
    static bool failedTime = false;

    void Start()
    {
        // Must run before Init so that Init receives the replaced race.
        CreateDebugPickRace();
        Init( Race.pickRaceMode );
        failedTime = false;
    }

    void CreateDebugPickRace()
    {
        if ( EldenexParametersInfo.info == null ) {
            return;
        }
        EldenexParametersInfo info = EldenexParametersInfo.info;

        // Also assigns Race.pickRaceMode, replacing the mission that was chosen before loading.
        PickRaceMode race = Race.pickRaceMode = new PickRaceMode();
        race.missionType = Constants.MissionType.TimeTrial;
        race.copsEnabled = info.copsStars > 0;
        race.pursuitLevel = info.copsStars;
        race.kilometers = info.distance;
        race.time = info.time;
        race.trafficSpeed = info.trafficSpeed;
        race.trafficDensity = info.trafficDensity;
    }
    public void Init( PickRaceMode race )
    {
        pickRace = race;
        // With no mission, the whole HUD root is hidden and no events are subscribed.
        if ( race == null ) {
            root.SetActive( false );
            return;
        }
        TrafficGenerator.instance.TrafficDensity = race.trafficDensity;
        TrafficGenerator.instance.TrafficSpeed = race.trafficSpeed;
        TrafficGenerator.instance.ReversedTrafficDensity = race.revTrafficDensity;
        TrafficGenerator.instance.ReversedTrafficSpeed = race.revTrafficSpeed;
        copSlider.gameObject.SetActive( pickRace.copsEnabled );
        if ( pickRace.copsEnabled )
        {
            GamePlayManager.instance.SetPursuitLevel(race.pursuitLevel);
        }
        // Custom parameters set reverse traffic here, after the race values above, because the
        // race built in CreateDebugPickRace leaves its reverse fields at 0.
        if ( EldenexParametersInfo.info != null )
        {
            EldenexParametersInfo info = EldenexParametersInfo.info;
            TrafficGenerator.instance.ReversedTrafficSpeed = info.reverseTrafficSpeed;
            TrafficGenerator.instance.ReversedTrafficDensity = info.reverseTrafficDensity;
        }
        // Erasing missions hide the HUD, move the cop slider to x = 80 when cops are on, and
        // return before any subscriptions are made.
        switch ( race.missionType ) {
            case Constants.MissionType.Erasing:
            root.SetActive( false );
                if ( pickRace.copsEnabled )
                {
                    var position = copSlider.gameObject.transform.localPosition;
                    copSlider.gameObject.transform.localPosition = new Vector3(80, position.y, position.z);
                }
                return;
        }
        // The mission's time limit, passed to the timer below.
        elapsedTime = race.time;
        InitView();
        // missionType is tested as bit flags, so a single type can enable both the distance and
        // the timer branches.
        if ( (race.missionType & Constants.MissionType.Distance) > 0 ) {
            DataModel.RaceManager.CurrentRace.DistanceChangedEvent += CurrentRaceOnDistanceChangedEvent;
            UpdateDistanceView();
        }
        List<UserAction> actions = race.userAction;
        foreach (UserAction userAction in actions)
        {
            userAction.StatusChangedEvent += CheckFinished;
        }
		if ( (race.missionType & Constants.MissionType.TimeTrial) > 0 ) {
            trialTimer.TimeTrialTimeIsOut += (obj) => {
                // On timeout, both HUD texts turn failColor, and failedTime stops further distance
                // progress from being displayed.
                failedTime = true;
                trialTimer.TimerLabel.color = failColor;
                distanceGUI.color = failColor;
                FinishRace();
            };
            trialTimer.SetTimeToDrive(elapsedTime);
		}
    }

    private void CheckFinished(UserAction action)
    {
    }

    void OnDestroy()
    {
        // Unsubscribes from the actions of the pickRace this object subscribed to.
        if (pickRace == null) return;
        List<UserAction> actions = pickRace.userAction;
        if (actions != null)
            foreach (UserAction userAction in actions) {
                userAction.StatusChangedEvent  -= CheckFinished;
            }
        // The distance handler is removed only while DataModel and its RaceManager still exist.
        if ( DataModel.Instance != null && DataModel.RaceManager != null)
        {
            if ((pickRace.missionType & Constants.MissionType.Distance) > 0) {
                DataModel.RaceManager.CurrentRace.DistanceChangedEvent -= CurrentRaceOnDistanceChangedEvent;
            }
        }
    }

    void CurrentRaceOnDistanceChangedEvent( Race race ){
        if (!failedTime) {
            // The displayed distance is capped at the target; for example, with a target of 5 and
            // 5.3 driven, it shows 5.00/5.00. After a timeout the number stops changing.
            kilometersNow = Mathf.Min(pickRace.kilometers, race.Distance);
        }
        UpdateDistanceView();
        // The IsFinished check stops FinishRace from running again as further distance events
        // arrive.
        if ( race.Distance >= pickRace.kilometers && !race.IsFinished ) {
            FinishRace();
		}
	}

	void FinishRace()
	{
        DataModel.RaceManager.FinishRace();
        finished = true;
        GamePlayManager.instance.FinishEffect();
        // realtimeSinceStartup ignores Time.timeScale, so the one-second delay in Update holds
        // even when the game is slowed or paused.
        finishTime = Time.realtimeSinceStartup;
    }
   

    void UpdateDistanceView()
    {
        distanceGUI.text = string.Format("{0}/{1}", kilometersNow.ToString("F2"), pickRace.kilometers.ToString("F2") );
		// Fraction of the target covered; for example, 2.5 of 5 gives 0.5.
		distanceSlider.value = kilometersNow / pickRace.kilometers;
        if ( pickRace.kilometers <= kilometersNow ) {
	        // Reaching the target stops the timer; the success colors apply only if time had not
	        // already run out.
	        trialTimer.shouldCount = false;
		    if ( !failedTime ) {
	            trialTimer.TimerLabel.color = successColor;
                distanceGUI.color           = successColor;
	        }
        }
	}

    

    void InitView()
    {
        distanceGUI.gameObject.SetActive((pickRace.missionType & Constants.MissionType.Distance) > 0);
        trialTimer.gameObject.SetActive((pickRace.missionType & Constants.MissionType.TimeTrial) > 0);
    }
	
	void Update () {
	    // finished is set by FinishRace, and called makes the window open only once.
	    if ( !finished || called ) {
	        return;
	    }
	    if ( Time.realtimeSinceStartup - finishTime > 1f ) {
	        called = true;
            ReviveManager.Instance.HideAndShowFinishWindow(true);        
	    }
	}

    /// <summary>
    /// Worked cases: a distance reached in time gives 1 + 1 = 2, plus 1 per Done goal, clamped to
    /// 3. A distance reached after a timeout gives 1. A target not reached gives 0 whatever the
    /// goals. Erasing starts at 1. Any nonzero result with no goals becomes 3.
    /// </summary>
    public static int Stars {
        get {
            Race race = DataModel.RaceManager.CurrentRace;
            var pickMode = Race.pickRaceMode;
            var stars = 0;
            if ( pickMode == null ) {
                return 0;
            }
            if (pickMode.missionType == Constants.MissionType.Erasing) {
                stars = 1;
            } else if ( race.Distance >= pickMode.kilometers ) {
	            stars++;
	        }
	        if ( !failedTime && race.Distance >= pickMode.kilometers ) {
	            stars++;
	        }
            if ( stars == 0 ) {
                return 0;
            }
            List<UserAction> actions = pickMode.userAction;
            if ( actions.Count == 0 ) {
                stars = 3;
            }
            foreach ( UserAction action in actions ) {
                if ( action.Status == UserActionStatus.Done ) {
                    stars++;
                }
            }
            return Mathf.Clamp( stars, 0, 3 );
        }
    }
}
