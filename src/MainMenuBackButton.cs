/*
 * On Escape, hides the topmost window, or opens the exit window when none is open.
 */
using UnityEngine;

public class MainMenuBackButton : MonoBehaviour
{
    private void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
            return;
        Window window = ME.Windows.GetLastWindow();
        if (window == null)
        {
            ME.Windows.Show(ME.Windows.WindowType.ExitWindow);
        }
        else
        {
            window.Hide(0f);
        }
    }
}
