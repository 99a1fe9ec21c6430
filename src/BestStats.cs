/*
 * Keeps personal bests for distance, points and coins, raising each one only when a race beats it.
 * Any raise clears the saved flag.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class BestStats : SerializableClass
{
public ObscuredFloat distance;
public ObscuredFloat points;
public ObscuredInt coins;
public bool saved;

public bool UpdateStats(Race race)
{
    // Uses | rather than || so all three comparisons run; with || a new distance best would skip
    // the points and coins checks.
    var result = CompareMax(ref distance, race.Distance) | CompareMax(ref points, race.PointsWithBonus) |
                 CompareMax(ref coins, race.NearMissMoney);

    if (result)
    {
        saved = false;
    }

    return result;
}

public bool CompareMax(ref ObscuredFloat oldValue, ObscuredFloat newValue)
{
    // The comparison is strict, so an equal value leaves the record alone and returns false.
    bool result = oldValue < newValue;
    if(result)
    {
        oldValue = newValue;
    }
    return result;
}

public bool CompareMax(ref ObscuredInt oldValue, ObscuredInt newValue)
{
    bool result = oldValue < newValue;
    if (result)
    {
        oldValue = newValue;
    }
    return result;
}
}
