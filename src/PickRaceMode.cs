/*
 * Describes one race or mission: its type, time and distance targets, traffic, cops, track,
 * rewards and a list of UserAction goals. CreateRandom takes a tier's color and difficulty and
 * picks Distance or TimeTrial. The tune steps then scale a RaceData template by a random
 * multiplier and add one or two extra goals. createdRandom holds a race built by the settings
 * screen.
 */
using System;
using System.Collections.Generic;
[System.Serializable]
public class PickRaceMode
{


    public Constants.MissionType missionType;

    public float time;

    public float kilometers;

    public int pursuitLevel;

    public RaceColor raceColor;
	public int difficultyStars=0;

    public RaceMap track;

    public float trafficSpeed;

    public float trafficDensity;

    public float revTrafficSpeed;

    public float revTrafficDensity;

    public bool copsEnabled = false;

    public bool starMission = false;

    public MissionPrerequsite prerequisite;

    public int goldForMission;
    public int premiumGoldForMission;

    public AvatarChar Avatar;

    public List<UserAction> userAction = new List<UserAction>();

    public string DescriptionLocalizationKey;

    /// <summary>
    /// Non-star missions show their localized type; star missions fill a localized format with
    /// their 1-based position from MissionManager, so index 0 becomes mission 1.
    /// </summary>
    public string MissionName
    {
        get {
            if (!starMission)
            {
                return Localization.Get(missionType.ToString());
            }
            var missionNumber = MissionManager.Instance.FindIndex(this) + 1;
            return string.Format(Localization.Get("MissKeyName"), missionNumber);
        }
    }

    #region Random avatar

    public enum AvatarChar
    {
        GIRL,
        GIRL_SMILE,
        MAFIA,
        NIGGOR,
        COP
    }

    /// <summary>
    /// Maps an avatar to its Resources path; a value outside the listed cases returns null.
    /// </summary>
    public string getAvatarResourcePath(AvatarChar ava)
    {
        switch (ava)
        {
            case AvatarChar.GIRL:
                return "Characters/girl1";
            case AvatarChar.GIRL_SMILE:
                return "Characters/girl2";
            case AvatarChar.MAFIA:
                return "Characters/mafia";
            case AvatarChar.NIGGOR:
                return "Characters/nigger";
            case AvatarChar.COP:
                return "Characters/policeman";
            default:
                return null;
        }
    }

    #endregion

    /// <summary>
    /// Shared slot that EldenexSettings writes when it is destroyed.
    /// </summary>
    public static PickRaceMode createdRandom;

    static void TuneRandomDistance(PickRaceMode race)
    {
        // Runs only for Erasing or Distance missions, which lets CreateRandom call both tune
        // methods one after the other.
        if (race.missionType != Constants.MissionType.Erasing && race.missionType != Constants.MissionType.Distance) return;

        RaceData raceData = TimeTrialSettings.Instance.GetDistanceData(race.raceColor, race.difficultyStars);
        float targetDistance = UnityEngine.Random.Range(raceData.minDistance, raceData.maxDistance);
        // For example, a template distance of 10 with a random target of 15 gives a multiplier of
        // 1.5, which then scales time and goal requirements.
        float multiplier = targetDistance / raceData.distance;

        Tune(race, raceData, multiplier);
        AddMissionToPick(race, raceData, multiplier, UserActionCategory.BuyCar);
        // A new race starts with an empty list, so userAction[0] is the goal just added; excluding
        // its category makes the second goal differ from the first.
        AddMissionToPick(race, raceData, multiplier, race.userAction[0].category);
    }

    static void TuneRandomTimeTrial(PickRaceMode race)
    {
        if (race.missionType != Constants.MissionType.TimeTrial)
            return;

        RaceData raceData = TimeTrialSettings.Instance.GetTimeTrialData(race.raceColor, race.difficultyStars);
        // The int overload of Random.Range excludes maxTime.
        int timeFirstStar = UnityEngine.Random.Range(RaceData.minTime, RaceData.maxTime); //seconds
        // Multiplying by 1f makes the division floating point; for example, 90 s against a
        // template time of 60 s gives 1.5.
        float multiplier = timeFirstStar * 1f / raceData.time;

        Tune(race, raceData, multiplier);
        AddMissionToPick(race, raceData, multiplier, UserActionCategory.BuyCar);
    }

    private static void Tune(PickRaceMode race, RaceData data, float multiplier)
    {
        race.kilometers = data.distance * multiplier;
        // The cast truncates; for example, 41 × 1.5 = 61.5 becomes 61.
        race.time = (int)(data.time * multiplier);

        race.trafficSpeed = data.trafficSpeed;
        race.trafficDensity = data.trafficDensity;

        race.revTrafficSpeed = data.reversedTrafficSpeed;
        race.revTrafficDensity = data.reversedTrafficDensity;

        // About one race in five gets cops; a pursuit level from 0 to 5 is drawn either way.
        race.copsEnabled = UnityEngine.Random.Range(0f, 1f) < 0.2f;
        race.pursuitLevel = UnityEngine.Random.Range(0, 6);

        race.track = (RaceMap)UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(RaceMap)).Length);
    }

    static void AddMissionToPick(PickRaceMode race, RaceData data, float multiplier, UserActionCategory exclude = UserActionCategory.BuyCar)
    {
        var possibleCategories = new[]
                                  {
                                      UserActionCategory.NearMiss, UserActionCategory.OncomingLane,
                                      UserActionCategory.Points, UserActionCategory.Combo
                                  };
        UserActionCategory action1Category = possibleCategories.GetRandomValue();
        // Redraws until the category differs from exclude, and skips Combo when the template's
        // bonus is 0; at least two of the four categories always remain eligible.
        while (action1Category == exclude || (action1Category == UserActionCategory.Combo && data.bonus == 0))
        {
            action1Category = possibleCategories.GetRandomValue();
        }
        UserAction action1 = TimeTrialSettings.Instance.GenerateAction(action1Category);
        switch (action1.category)
        {
            case UserActionCategory.NearMiss:
                action1.requirement = data.nearMiss;
                break;
            case UserActionCategory.OncomingLane:
                action1.requirement = data.secondsOnLane;
                break;
            case UserActionCategory.Points:
                action1.requirement = data.points;
                break;
            case UserActionCategory.Combo:
                action1.requirement = data.bonus;
                break;
        }
        // The requirement is scaled and then truncated; for example, nearMiss 7 × 1.5 = 10.5
        // becomes 10.
        action1.requirement = (int)(action1.requirement * multiplier);
        race.userAction.Add(action1);
    }

    public static PickRaceMode CreateRandom()
    {
        var race = new PickRaceMode();
        // Only Distance and TimeTrial are offered, so this method never produces Erasing missions.
        Constants.MissionType[] types = new[] {Constants.MissionType.Distance, Constants.MissionType.TimeTrial};
        TierMission tierMission = RandomMissionRandomizator.Instance.GetTierMission();
        race.raceColor = tierMission.color;
        race.difficultyStars = tierMission.difficulty;
        race.missionType = types.GetRandomValue();
        TuneRandomDistance(race);
        TuneRandomTimeTrial(race);
        return race;
    }

}
