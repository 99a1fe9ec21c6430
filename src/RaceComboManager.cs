/*
 * Links booster toggles to rewarded videos and applies bought boosters to the shared race
 * multipliers. Clicking an inactive booster plays a video and switches the booster on only if the
 * video finished. InitBoughtCombos then doubles the matching multiplier for each active booster.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RaceComboManager : MonoBehaviour
{
public SelectBooster[] boosters;

public void Start()
{
    foreach (var booster in boosters)
    {
        booster.OnClicked += BoosterClicked;
    }
}

void OnDestroy()
{
    foreach (var booster in boosters)
    {
        booster.OnClicked -= BoosterClicked;
    }
}

public void InitBoughtCombos()
{
    foreach (var booster in boosters)
    {
        if (booster.State)
        {
            GameAnalyticsEvents.BoughtBooster(booster.type);
            // Multiplies the static Race.raceCombos in place, so calling InitBoughtCombos twice
            // applies each booster twice.
            Race.raceCombos.Multiply(booster.type);
        }
    }
}

void BoosterClicked(SelectBooster booster)
{
    if (booster.State)
    {
        return;
    }
    VideoManager.ShowVideo(result =>
    {
        if (result == ShowResult.Finished)
        {
            booster.State = true;
        }
    });
}
}
