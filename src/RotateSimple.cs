using UnityEngine;
public class RotateSimple : MonoBehaviour
{

    #region Public variables

    public Vector3 axis;

    #endregion

    #region Initialization

    void Start()
    {

    }
    #endregion

    #region Update is called once per frame

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    void Update()
    {
        // Uses unscaled time, so it keeps spinning while the game is paused. The axis is in
        // degrees per second.
        transform.Rotate(axis * Time.unscaledDeltaTime);
    }

    #endregion
}
