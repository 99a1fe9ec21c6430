/*
 * Saves the values of a list of NumberToggle steppers to PlayerPrefs as one semicolon-separated
 * string when destroyed. It loads them back by position when enabled. SelectedIndex reports which
 * toggle is on.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EldenexSettingsActions : MonoBehaviour
{
    #region Public variables

    public List<NumberToggle> numberToggles;

    #endregion

    #region Initialization

    void OnEnable()
    {
        Restore();
    }

    void OnDestroy()
    {
        Apply();
    }

    public int SelectedIndex
    {
        get
        {

            // Returns the first selected toggle in list order; if none is selected it returns 100.
            for (int i = 0; i < numberToggles.Count; i++)
            {
                if (numberToggles[i].IsSelected)
                {
                    return i;
                }
            }
            
            return 100;
        }
    }
    #endregion

    #region Private methods

    private void Apply()
    {
        var str = string.Empty;
        foreach ( NumberToggle numberToggle in numberToggles ) {
            // Each value is followed by a semicolon, so the stored string ends with one.
            str += numberToggle.floatView.Value + ";";
        }

        PlayerPrefs.SetString("EldenexSettingsAction", str);
    }

    private void Restore()
    {
        var str = PlayerPrefs.GetString("EldenexSettingsAction");
        if (string.IsNullOrEmpty(str)) return;
        string[] nums = str.Split(';');
        for (int i = 0; i < numberToggles.Count; i++)
        {
            // Saved values are matched to toggles by index, so reordering numberToggles changes
            // which view receives which value.
            numberToggles[i].floatView.Value = float.Parse(nums[i]);
        }
    }

    #endregion
}
