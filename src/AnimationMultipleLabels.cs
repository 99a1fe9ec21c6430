/*
 * Animates the race points and gold counters to the current race totals; when the money counter
 * completes, it appends the bonus and finishes. The previous totals persist between calls, so a
 * repeat counts from them.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AnimationMultipleLabels : IAnimation
{
    int racePoints;
    int raceGold;
    public float timer = 0.5f;
    public LabelCounter moneyCounter;
    public LabelCounter pointsCounter;

    public override event Action<IAnimation> AnimationFinished;

    public override void StartAnimation()
    {
        Race race = DataModel.RaceManager.CurrentRace;
        int points = (int)race.PointsWithBonus;
        ObscuredInt gold = race.Gold;
        moneyCounter.CompleteEvent = CompleteEvent;
        pointsCounter.SetNumber(points, timer, racePoints, true);
        moneyCounter.SetNumber((int)gold, timer, raceGold, true);
        // On a repeat call, for example previous gold 50 and new gold 80, the player receives 30;
        // the first call pays nothing here because raceGold starts at 0.
        if (raceGold > 0)
        {
            DataModel.PlayerInfo.Gold += ((int)gold-raceGold);
        }
        racePoints = points;
        raceGold = (int)gold;
    }

    private void CompleteEvent(LabelCounter counter)
    {
        if (!Race.pickRaceMode.starMission && RaceMode.Stars > 0)
        {
            RaceNumber number = DataModel.RaceNumbers.Get(DataModel.RaceManager.CurrentRace);
            moneyCounter.label.text += " + " + number.money;
            AnimationFinished.CallCallback(this);
        }
    }
}
