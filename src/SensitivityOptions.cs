/*
 * Controls the sensitivity slider stored in PlayerPrefs under "control_sensitivity", which
 * defaults to 0.5. The plus and minus buttons move it by 0.1 and save at once.
 */
using UnityEngine;

public class SensitivityOptions : MonoBehaviour
{
    public UISlider slider;

    void Start()
    {

    }

    void OnEnable()
    {
        // Reloads the saved value on every enable, so the slider always matches PlayerPrefs when
        // shown.
        slider.value = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
    }


    public void OnClickMinus()
    {
        changeSence(-1 / 10f);
    }

    private void changeSence(float step)
    {
        slider.value += step;
        PlayerPrefs.SetFloat("control_sensitivity", slider.value);
    }

    public void OnClickPlus()
    {
        changeSence(1 / 10f);
    }
}
