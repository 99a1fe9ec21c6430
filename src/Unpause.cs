/*
 * PauseGame pauses or resumes the race. Pausing shows the pause window and resuming hides the
 * topmost window; updateValue false skips the pause manager.
 */
using UnityEngine;

/// <summary>
/// Кнопка снять с паузы.
/// </summary>
public class Unpause : MonoBehaviour 
{
	public static void PauseGame(bool pause, bool updateValue = true)
	{
		if (updateValue) {
			PauseManager.setPause(pause, true);
		}
	    DataModel.RaceManager.PauseRace(pause);
	    if (pause) {
            ME.Windows.Show(ME.Windows.WindowType.GamePause);
	    } else {
			Window last = ME.Windows.GetLastWindow();
            if (last != null) last.Hide();
	    }
	}
	
	public void OnClick()
	{
		PauseGame(false);
	}
}
