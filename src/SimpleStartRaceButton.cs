/*
 * Prepares bought combos when a combo manager is assigned, then starts the race directly.
 */
using UnityEngine;

public class SimpleStartRaceButton : MonoBehaviour
{
    public RaceComboManager raceComboManager;

    private void OnClick()
    {
        if (raceComboManager != null)
        {
            raceComboManager.InitBoughtCombos();
        }
        StartRaceButton.StartRace();
    }
}
