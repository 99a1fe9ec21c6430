/*
 * Serializable settings for one race, keyed by color and difficulty, with traffic values, distance
 * bounds, and a time defaulting to 60 next to fixed minimum and maximum constants of 40 and 140.
 */
using System;

[Serializable]
public class RaceData
{
    public RaceColor color;
    public int difficulty;
    public float distance;
    public int nearMiss;

    public int bonus;
    public int points;
    public int secondsOnLane;

    public int reversedTrafficDensity;
    public int reversedTrafficSpeed;
    public int trafficDensity;
    public int trafficSpeed;

    public float minDistance = 4f;
    public float maxDistance = 11f;

    public const int minTime = 40;
    public const int maxTime = 140;
    public int time = 60;
}
