/*
 * Builds the rows of the post-race results list and applies end-of-race rewards. Enabling it
 * finishes the current race and calls the ad helper. Start builds the list, hides the restart
 * object when any star was earned, and pays the mission reward for a three-star star mission. Init
 * builds the list once, and Count and ObjectAtIndex share it when the scroll view creates one row
 * view per item.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Методы для заполнения списка.
/// </summary>
public class GameFinishScrollDelegate : ScrollViewDelegate
{    
    public ScrollItemPropertyView prefab;
	public GameObject restartGO;
    /// <summary>
    /// Once set, Init returns immediately. The rows, and the gold and experience Init credits, are
    /// therefore produced only once per instance, even though Count, Start and UpdateView all call
    /// it.
    /// </summary>
    private bool initialized;
    private List<ItemProperty> itemProperties;
    private int racePoints;

    public int RaceExp
    {
        get;
        private set;
    }


    /// <summary>
    /// Начисление денег игроку и завершения гонки
    /// </summary>
    public void OnEnable()
    {		
		// Runs on every enable, so re-enabling the object repeats both calls.
		DataModel.RaceManager.FinishRace ();
		ShowFullScreenAds.ShowAdsOnCount ();
    }
    
    /// <summary>
    /// Инициализация списка
    /// </summary>
    void Start()
    {        		
        RaceExp = 0;
        
		UpdateView ();

		int stars = RaceMode.Stars;
		// Any star hides the restart object. With zero stars it stays as the scene set it.
		if (stars > 0) {
			restartGO.SetActive(false);
		}
		
		// Миссия получает награду
		PickRaceMode pick = Race.pickRaceMode;
		// A star mission pays its gold and premium gold, advances the mission and shows the reward
		// popup, but only at exactly three stars.
		if (pick.starMission && stars == 3) {
			MissionManager.Instance.IncreaseMission(pick);
			PlayerInfo info = DataModel.PlayerInfo;
			info.Gold += pick.goldForMission;
			info.PremiumGold += pick.premiumGoldForMission;
			GoldForLevelupAmount.Show(pick.goldForMission,pick.premiumGoldForMission,GoldForLevelupAmount.RewardType.MISSION_REWARD);
		}
    }
	
	/// <summary>
	/// Обновятель вьюшки
	/// </summary>
	public void UpdateView()
	{
		// After the first call Init does nothing. Repeated updates therefore only refresh the
		// social data and do not rebuild rows from later bonus changes.
		Init ();
		SocialPlayer.UpdateOnFinish();
	}
    
    /// <summary>
    /// Заполнение и обработка данных
    /// </summary>
    public void Init()
    {
        if (initialized) return;

        Race race = DataModel.RaceManager.CurrentRace;

        float bonus = race.car.CarBonus;
        // Элементы для вывода

        itemProperties = new List<ItemProperty>() {
            new ItemProperty(
                Localization.Get("DistanceStatisticsKey"),
                race.Distance.ToString("F2"),
                race.DistanceMoney.ToString()
                ),

            new ItemProperty(
                Localization.Get("TimeSpeedStatisticsKey"),
                race.TimeOnSpeed.ToString("F2"),
                race.TimeOnSpeedMoney.ToString()
                ),

            new ItemProperty(
                Localization.Get("OncomingLaneStatKey"),
                race.TimeOnLane.ToString("F2"),
                race.TimeOnLaneMoney.ToString()
                ),

            new ItemProperty(
                Localization.Get("NearmissStatKey"),
                race.nearMissCombos.ToString(),
                race.NearMissMoney.ToString()
                ),

            new ItemProperty(
				Localization.Get("PrestigeStatKey"),
                bonus.PlusPercent(),
                null
                )
        };
        // A race that is not a star mission adds a stars row when it earned at least one star, and
        // credits that race's money and experience here. Star missions are paid in Start instead.
        bool starMission = Race.pickRaceMode.starMission;
        if (!starMission && RaceMode.Stars > 0) {   
            RaceNumber raceNumber = DataModel.RaceNumbers.Get(race);                        
			itemProperties.Add(new ItemProperty(	                    
				Localization.Get("StarsKey"),
				RaceMode.Stars.ToString(),
				raceNumber.money.ToString()
				));
            
            DataModel.PlayerInfo.Gold += raceNumber.money;

            DataModel.PlayerInfo.SetExpSilent(DataModel.PlayerInfo.Exp + raceNumber.exp);			
        }
		
		// Adds a pursuit row only when cops were enabled for the chosen mode.
		if (Race.pickRaceMode.copsEnabled) {
			itemProperties.Add(new ItemProperty(		                    
		                    Localization.Get("PursuitStatKey"),
					Race.pickRaceMode.pursuitLevel.ToString(),
							race.PursuitGold.ToString()
		                    ));
		}
		
		RaceCombos combos = Race.raceCombos;
		// Bonus rows appear only for multipliers above 1. The list therefore has 5 fixed rows plus
		// up to 4 optional ones, at most 9.
		if (combos.goldBonus > 1) {
			itemProperties.Add(new ItemProperty(
						Localization.Get("ExtraGoldKey"),
						combos.goldBonus.PlusPercent(),
						null
					));
		}
		if (combos.pointsBonus > 1) {
			itemProperties.Add(new ItemProperty(
						Localization.Get("ExtraPointsKey"),
					combos.pointsBonus.PlusPercent(),
						null
					));
		}

        initialized = true;
    }
    
    /// <summary>
    /// Получить количество элементов на экране
    /// </summary>
    public override int Count
    {
        get
        {
            // Builds the list on demand, so the scroll view can ask for the size before Start
            // runs.
            Init();
            return itemProperties.Count;
        }
    }
    
    /// <summary>
    /// Добавить префаб для элемента на экране
    /// </summary>
    public override GameObject ObjectAtIndex(int index)
    {
        // Each call creates a new row instance. The index must be below Count.
        ScrollItemPropertyView view = Instantiate(prefab) as ScrollItemPropertyView;

        view.Init(itemProperties[index]);
        return view.gameObject;
    }

}
