/*
 * Shows a number in an NGUI label and steps it up or down within a range; the label text is the
 * only place the value is stored.
 */
using UnityEngine;

public class FloatView : MonoBehaviour
{
    #region Serialized fields

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private float minValue = 0;

    [SerializeField]
    private float step = 1;

    [SerializeField]
    private float maxValue = 100;

    #endregion

    #region Properties

    public float Value
    {
        // Reads the value back by parsing the label, so any text set elsewhere must be numeric.
        get { return float.Parse(label.text); }
        set
        {
            // Clamps before display; for example, with a range of 0..100, setting 105 shows 100.
            label.text = Mathf.Clamp(value, minValue, maxValue).ToString();
        }
    }

    #endregion

    #region Public methods

    public void Increase()
    {
        // Reads the value, adds step and writes back through the clamp, so at maxValue Increase
        // leaves the value unchanged.
        Value += step;
    }

    public void Decrease()
    {
        Value -= step;
    }

    #endregion


}
