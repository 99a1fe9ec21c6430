/*
 * Moves two groups of Showable panels in opposite directions. Show slides the showables in and the
 * hidables out, and Hide reverses both. isShowing records which call ran last.
 */
using UnityEngine;

public class TestShow : MonoBehaviour
{
    #region Public variables

    public Showable[] showables;
    public Showable[] hidables;
    public bool isShowing;

    #endregion

    #region Public methods

    public void Show()
    {
        foreach (var showable in showables)
        {
            showable.Show();
        }
        foreach (var hidable in hidables)
        {
            hidable.Hide();
        }
        isShowing = true;
    }

    public void Hide()
    {
        foreach (var showable in showables)
        {
            showable.Hide();
        }
        foreach (var hidable in hidables)
        {
            hidable.Show();
        }
        isShowing = false;
        // Only Hide touches the buy button; Show leaves it as it is.
        BuyButton.Instance.root.Hide();
    }

    #endregion
}
