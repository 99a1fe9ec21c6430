/*
 * At Start, points any LoadLevelOnTBTap or LoadLevelOnClick on the same object at the scene that
 * is currently loaded, so the button reloads its own level. Both components are set if both are
 * present.
 */
using UnityEngine;
public class RestartLevelName : MonoBehaviour
{

    #region Initialization

    void Start()
    {
        var loader = GetComponent<LoadLevelOnTBTap>();
        if (loader != null)
        {
            loader.levelName = Application.loadedLevelName;
        }
        var loaderClick = GetComponent<LoadLevelOnClick>();
        if (loaderClick != null)
        {
            loaderClick.levelName = Application.loadedLevelName;
        }
    }

    #endregion
}
