/*
 * Booster button that shows its selection through sprite alpha and reports clicks through
 * OnClicked. Only the State setter changes the selection.
 */
using System;
using UnityEngine;

public class SelectBooster : MonoBehaviour
{
    public UISprite me;
    public bool isSelected;
    public BoosterType type;
    public event Action<SelectBooster> OnClicked;


    // Use this for initialization
    void Start() {
        SetState();
    }

    void OnClick()
    {
        // A click does not toggle isSelected itself; a listener must set State.
        if (OnClicked != null) OnClicked(this);
    }

    public bool State
    {
        set
        {
            isSelected = value;
            SetState();
        }
        get { return isSelected; }
    }

    void SetState() {

        // Selected boosters are fully opaque, and unselected ones drop to 0.3 alpha.
        me.alpha = isSelected ? 1f : 0.3f;

    }
}
