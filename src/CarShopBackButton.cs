/*
 * On Escape, hides the topmost window, or, with none open, sends OnClick to the back button object
 * as if it were clicked.
 */
using UnityEngine;

public class CarShopBackButton : MonoBehaviour
{
    [SerializeField]
    private GameObject backButton;

    private void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
            return;
        Window lastWindow = ME.Windows.GetLastWindow();
        if (lastWindow != null)
        {
            lastWindow.Hide(0f);
        }
        else
        {
            backButton.SendMessage("OnClick");
        }
    }
}
