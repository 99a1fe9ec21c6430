/*
 * Runs once per instance: it notifies the level system of the player's experience, then raises
 * AnimationFinished after one second of unscaled time counted down in Update.
 */
using System;
using UnityEngine;

public class AnimationAddExp : IAnimation
{
    private const float TIMER = 1.0f;
    private bool started;
    public GameFinishScrollDelegate gameScrollDelegate;
    private bool added;
    private float timer = TIMER;
    public override event Action<IAnimation> AnimationFinished;

    public override void StartAnimation()
    {
        if (added)
            return;
        // Only non-star missions that earned stars award experience; otherwise the timer is zeroed
        // so the next Update finishes at once.
        if (!Race.pickRaceMode.starMission && RaceMode.Stars > 0)
        {
            LevelManager.Instance.OnPlayerExpChanged(DataModel.PlayerInfo);
            timer = TIMER;
        }
        else
        {
            timer = 0.0f;
        }
        started = true;
        added = true;
    }

    void Update()
    {
        if (!started)
            return;
        timer -= Time.unscaledDeltaTime;
        if (timer <= 0.0f)
        {
            started = false;
            AnimationFinished.CallCallback(this);
            timer = TIMER;
        }
    }
}
