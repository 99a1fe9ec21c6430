/*
 * Edits random-race settings through FloatView steppers and NGUI toggles. When enabled it restores
 * the last values from PlayerPrefs. When destroyed it builds a PickRaceMode from them, publishes
 * it as PickRaceMode.createdRandom and saves it. Save and Restore share one semicolon-separated
 * string, and the field order must match on both sides.
 */
using System.Text;
using UnityEngine;

public class EldenexSettings : MonoBehaviour
{
    #region Serialized fields

    [SerializeField]
    private FloatView distance;

    [SerializeField]
    private FloatView time;

    [SerializeField]
    private FloatView trafficDensity;

    [SerializeField]
    private FloatView trafficSpeed;

    [SerializeField]
    private FloatView copsStars;

    #endregion

    #region Public variables

    public UIToggle cops;
    public UIToggle freeRide;
    public UIToggle timeTrial;
    public UIToggle distanceToggle;

    public UIToggle[] difficulties;

    #endregion

    #region initialization

    /// <summary>
    /// Each enable reloads the saved values, which replaces edits made since the last destroy.
    /// </summary>
    void OnEnable()
    {
        Restore();
    }

    void OnDestroy()
    {
        Apply();
    }

    private void Apply()
    {
        var race = new PickRaceMode();
        // The first set toggle wins, checked in the order distance, time trial, free ride; if none
        // is set, missionType keeps its default value.
        if (distanceToggle.value)
        {
            race.missionType = Constants.MissionType.Distance;
        }
        else if (timeTrial.value)
        {
            race.missionType = Constants.MissionType.TimeTrial;
        }
        else if (freeRide.value)
        {

            race.missionType = Constants.MissionType.FreeRide;
        }
        race.copsEnabled = cops.value;
        race.kilometers = distance.Value;
        race.time = time.Value;
        // FloatView values are floats, and the cast truncates; for example, 2.7 becomes 2.
        race.pursuitLevel = (int) copsStars.Value;
        race.trafficDensity = trafficDensity.Value;
        race.trafficSpeed = trafficSpeed.Value;
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to the member
        // count minus one.
        race.track = (RaceMap)Random.Range(0, System.Enum.GetValues(typeof(RaceMap)).Length);
        PickRaceMode.createdRandom = race;
        Save(race);
    }

    private void Save(PickRaceMode race)
    {
        // The layout is kilometers;time;pursuitLevel;trafficDensity;trafficSpeed;cops; and it ends
        // with a separator, so Split yields an extra empty element that Restore ignores. Mission
        // type and track are not saved.
        var sb = new StringBuilder();
        sb.Append(race.kilometers);
        sb.Append(";");
        sb.Append(race.time);
        sb.Append(";");
        sb.Append(race.pursuitLevel);
        sb.Append(";");
        sb.Append(race.trafficDensity);
        sb.Append(";");
        sb.Append(race.trafficSpeed);
        sb.Append(";");
        sb.Append(cops.value);
        sb.Append(";");

        // Numbers are written in the current culture's format, which float.Parse in Restore also
        // uses.
        PlayerPrefs.SetString("EldenexSettings", sb.ToString());
    }

    private void Restore()
    {
        var str = PlayerPrefs.GetString("EldenexSettings");
        // If nothing has been saved yet, the views keep their inspector values.
        if (string.IsNullOrEmpty(str)) return;
        var nums = str.Split(';');
        distance.Value = float.Parse(nums[0]);
        time.Value = float.Parse(nums[1]);
        // pursuitLevel was saved as an int, so int.Parse reads it back.
        copsStars.Value = int.Parse(nums[2]);
        trafficDensity.Value = float.Parse(nums[3]);
        trafficSpeed.Value = float.Parse(nums[4]);
        // bool values are written as True or False, which bool.Parse accepts.
        cops.value = bool.Parse(nums[5]);
    }

    #endregion
}
