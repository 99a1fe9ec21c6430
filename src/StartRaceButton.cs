/*
 * Starts a race from a button. The click picks the scene, copies the player's combos, checks fuel,
 * and then either starts at once or opens a booster window. StartRace spends one fuel and plays
 * sounds, and after a one-second delay StartRaceDelayed starts the race and calls
 * Loading.LoadLast.
 */
using UnityEngine;

public class StartRaceButton : MonoBehaviour
{
    public string scene;
    public bool reload;

    private void OnClick()
    {
        if (reload)
        {
            scene = Application.loadedLevelName;
        }
        Loading.sceneName = scene;
        Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
        // Without one fuel unit the not-enough-fuel window opens and nothing is spent; the scene
        // and combos set above stay assigned.
        if (!DataModel.FuelManager.CanUse(1))
        {
            ME.Windows.Show(ME.Windows.WindowType.NotEnoughFuel);
            return;
        }

        var window = ME.Windows.GetLastWindow();
        if (window != null)
            window.Hide(0f);

        if (!VideoManager.CanShowVideo())
        {
            StartRace();
        }
        else
        {
            ME.Windows.WindowType type = ME.Windows.WindowType.BoosterWindows;
            if (Constants.Scenes.IsInGame())
            {
                type = ME.Windows.WindowType.BoosterIngameWindow;
            }
            ME.Windows.Show(type);
        }
    }

    public static void StartRace()
    {
        DataModel.FuelManager.Use(1);
        MasterAudio.PlaySoundAndForget("Fuel", 1f, 1f, 0f, null);
        MasterAudio.PlaySoundAndForget("start_engine", 1f, 1f, 0.5f, null);
        DelayAction.instance.callback = StartRaceDelayed;
        DelayAction.instance.StartCounter(1.0f);
    }
    public static void StartRaceDelayed()
    {
        DataModel.RaceManager.StartRace();
        Loading.LoadLast();
    }
}
