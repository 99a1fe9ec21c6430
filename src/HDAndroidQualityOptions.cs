/*
 * Lets Android players toggle HD mode, saved to Constants and PlayerPrefs; other platforms hide
 * the option.
 */
using UnityEngine;

public class HDAndroidQualityOptions : MonoBehaviour 
{
    public UIToggle toggle;

    public GameObject objectToHide;

    public void OnToggleReplay(bool val)
    {
        Constants.Default.HDAndroid = val;

        PlayerPrefs.SetInt("HDAndroid", val ? 1 : 0);

        if (val)
        {
            // Shader.globalMaximumLOD caps which shader LODs render, so 1200 admits heavier
            // variants that 1000 excludes.
            Shader.globalMaximumLOD = 1200;
        }
        else
        {
            Shader.globalMaximumLOD = 1000;
        }
    }

    private void Start ()
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            toggle.startsActive = Constants.Default.HDAndroid;
            toggle.value = Constants.Default.HDAndroid;

        }
        else
        {
            objectToHide.SetActive(false);
        }
    }
}
