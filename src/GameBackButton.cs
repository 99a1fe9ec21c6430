/*
 * Routes Escape during a race: paused or racing states press the pause button, a killed state
 * closes the revive prompt into the finish window, and other states are ignored.
 */
using UnityEngine;

public class GameBackButton : MonoBehaviour
{
    [SerializeField]
    private PauseFingerDown backButton;

    private void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
            return;
        if (DataModel.RaceManager.CurrentRace.Status == RaceState.Paused ||
            DataModel.RaceManager.CurrentRace.Status == RaceState.Racing)
        {
            backButton.OnFingerDown(null);
        }
        else if (DataModel.RaceManager.CurrentRace.Status == RaceState.Killed)
        {
            ReviveManager.Instance.HideAndShowFinishWindow(false);
        }
    }
}
