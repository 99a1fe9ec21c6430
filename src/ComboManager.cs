/*
 * Tracks a near-miss combo level as one lazily created shared instance; its constructor subscribes
 * to race changes so each new race resets the level to zero. Each increment raises the appear
 * event, records the level on the current race and reports it to analytics, while breaking raises
 * the break event with the old level before resetting.
 */
using System;
using UnityEngine;

	public class ComboManager
	{
		public event Action<int> OnNMComboAppear;
		public event Action<int> OnNMComboBreak;
		
		
	    private static ComboManager instance;
		
		public ComboManager()
		{
            DataModel.RaceManager.RaceChanged += this.HandleRaceChanged; 
		}
	    
	    
	    public static ComboManager getInstance()
	    {
	        if (instance == null)
	        {
	            instance = new ComboManager();
	        }
	        
	        return instance;
	    }
	    
	    protected virtual void OnDestroy()
	    {
	        instance = null;
	    }


		void HandleRaceChanged (RaceManager raceManager, Race race)
		{
			nearMissComboLevel = 0; 
		}
		
		private int nearMissComboLevel;
		public int AddNearMissCombo()
		{
			nearMissComboLevel++;
			
			RegisterNearMissCombos(nearMissComboLevel);
			
			return nearMissComboLevel; 
		}
		
		public int BreakNearMissCombo()
		{
			// With no running combo, no event fires and 0 is returned.
			if (nearMissComboLevel > 0)
			{
				var brokenLevel = this.nearMissComboLevel;
				OnNMComboBreak.CallCallback(brokenLevel);
				this.nearMissComboLevel = 0;
				
				return brokenLevel;
			}
			else
			{
				return 0;
			}
		}
		
		private void RegisterNearMissCombos(int level)
		{
			OnNMComboAppear.CallCallback(level);
			
			DataModel.RaceManager.CurrentRace.RegisterNearMiss(level);
				
			GameAnalyticsEvents.ReportCombo(level);
		}
		
		
	
	}
