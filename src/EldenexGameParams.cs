/*
 * Reads race settings typed into NGUI labels and turns them into an EldenexParametersInfo kept in
 * a static slot. It then picks a random map and starts the race, and Reset empties the slot.
 * RaceMode reads that static info when its scene starts and builds a time trial from it in place
 * of the chosen mission. The four integer traffic properties clamp every assigned value to 0..100,
 * and OnClick does not use them.
 */
using UnityEngine;
public class EldenexGameParams : MonoBehaviour
{

    #region Public variables

    public UILabel trafSpeed;
    public UILabel trafDensity;
    public UILabel reverseTrafSpeed;
    public UILabel reverseTrafDensity;

    public UILabel copsStars;

    public UILabel maxSpeed;
    public UILabel transmission;
    public UILabel turbo;
    public UILabel brakes;
    public UILabel health;

    public UILabel time;
    public UILabel distance;

    #endregion

    #region main

    /// <summary>
    /// Parses every field; any non-numeric text throws before the race starts and the info is kept
    /// as it was. Random.Range(2, 6) picks a map index from 2 to 5.
    /// </summary>
    public void OnClick()
    {
        var info = new EldenexParametersInfo();
        info.trafficSpeed = float.Parse(trafSpeed.text);
        info.trafficDensity = float.Parse(trafDensity.text);
        info.reverseTrafficSpeed = float.Parse(reverseTrafSpeed.text);
        info.reverseTrafficDensity = float.Parse(reverseTrafDensity.text);
        // copsStars and time must be whole numbers; text such as "2.5" is rejected by int.Parse.
        info.copsStars = int.Parse(copsStars.text);
        info.maxSpeed = float.Parse(maxSpeed.text);
        info.transmission = float.Parse(transmission.text);
        info.turbo = float.Parse(turbo.text);
        info.brakes = float.Parse(brakes.text);
        info.health = float.Parse(health.text);
        info.distance = float.Parse(distance.text);
        info.time = int.Parse(time.text);
        // The shared info is replaced only after every label has parsed.
        EldenexParametersInfo.info = info;
        Loading.sceneName = RaceManager.MapForResult(Random.Range(2, 6));
        StartRaceButton.StartRace();
    }
    public void Reset()
    {
        // With the slot null, RaceMode runs Race.pickRaceMode unchanged.
        EldenexParametersInfo.info = null;
    }

    #region Ugly properties

    /// <summary>
    /// These fields are written only through clamped setters, so they stay in 0..100; for example,
    /// assigning 150 stores 100 and assigning -5 stores 0.
    /// </summary>
    private int fwdTrafficSpeed;
    private int revTrafficSpeed;
    private int fwdTrafficDensity;
    private int revTrafficDensity;

    public int FwdTrafficSpeed
    {
        get
        {
            return fwdTrafficSpeed;
        }
        set { fwdTrafficSpeed = Mathf.Clamp(value, 0, 100); }
    }

    public int RevTrafficSpeed
    {
        get { return revTrafficSpeed;}
        set { revTrafficSpeed = Mathf.Clamp(value, 0, 100); }
    }

    /// <summary>
    /// Applies the same clamp as the FwdTrafficSpeed setter, exposed as a method.
    /// </summary>
    public void SetFwdTrafficSpeed(int val)
    {
        fwdTrafficSpeed = Mathf.Clamp(val, 0, 100);
    }


    public int FwdTrafficDensity
    {
        get
        {
            return fwdTrafficDensity;
        }
        set
        {
            fwdTrafficDensity = Mathf.Clamp(value, 0, 100);
        }
    }

    public int RevTrafficDensity
    {
        get
        {
            return revTrafficDensity;
        }
        set { revTrafficDensity = Mathf.Clamp(value, 0, 100); }
    }

    #endregion

    #endregion
}
/// <summary>
/// Plain holder for the parsed values; its static info field is the one instance that the menu and
/// RaceMode share.
/// </summary>
public class EldenexParametersInfo
{
    public float trafficDensity;
    public float trafficSpeed;
    public float reverseTrafficDensity;
    public float reverseTrafficSpeed;
    public float maxSpeed;
    public float turbo;
    public float transmission;
    public float brakes;
    public float health;
    public int copsStars;
    public float distance;
    public int time;

    /// <summary>
    /// Null means no custom parameters are active; OnClick sets it and Reset clears it.
    /// </summary>
    public static EldenexParametersInfo info;  
}
