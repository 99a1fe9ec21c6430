/*
 * Pairs an NGUI toggle with a FloatView for use in an inspector list; IsSelected mirrors the
 * toggle's state.
 */
using System;

[Serializable]
public class NumberToggle
{
    #region Public variables

    public UIToggle toggle;
    public FloatView floatView;

    #endregion

    #region Properties

    public bool IsSelected
    {
        get { return toggle.value; }
    }

    #endregion
}
