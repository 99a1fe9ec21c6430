/*
 * Scene-wide store of race settings per color and difficulty, found lazily in the scene and looked
 * up by a flat index: color times 5 plus difficulty minus 1, so difficulty runs from 1 to 5.
 * Example: color 2, difficulty 3 gives index 12.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeTrialSettings : MonoBehaviour
{
    private static TimeTrialSettings instance;

    public static TimeTrialSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TimeTrialSettings>();
            }

            return instance;
        }
    }

    public List<RaceData> timeTrials = new List<RaceData>();
    public List<RaceData> distances = new List<RaceData>();

    public MissionAdditional additionalMission;

    [ContextMenu("Fill values")]
    void FillValues()
    {
        // Appends 3 colors × 5 difficulties in lookup order, 15 entries per list; running it on
        // filled lists appends another 15 behind them, which lookups for colors 0 to 2 never
        // reach.
        for (int c = 0; c < 3; c++)
        {

            for (int i = 1; i <= 5; i++)
            {
                var color = (RaceColor)c;
                var newTimeData = new RaceData { color = color, difficulty = i };
                timeTrials.Add(newTimeData);

                var newDistData = new RaceData { color = color, difficulty = i };
                distances.Add(newDistData);
            }
        }
    }

    public UserAction GenerateAction(UserActionCategory category)
    {
        return additionalMission.GetAction(category).Clone();
    }

    public RaceData GetTimeTrialData(RaceColor color, int difficulty)
    {
        int index = (int)color * 5 + (difficulty - 1);

        return timeTrials[index];
    }

    public RaceData GetDistanceData(RaceColor color, int difficulty)
    {
        int index = (int)color * 5 + (difficulty - 1);

        return distances[index];
    }

    protected virtual void OnDestroy()
    {
        instance = null;
    }
}
