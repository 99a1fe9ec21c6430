/*
 * Handles a back click by closing the top window, or else leaving the item preview and restoring
 * the car, or else loading the start menu. HideWindow and RevertCar return true when they handled
 * the click, which stops the chain.
 */
using UnityEngine;

public class ButtonHide : MonoBehaviour
{
    public TestShow testShow;
    public ScrollViewLoader scrollView;
    public GameObject policeLines;

    private void OnClick()
    {
        if (SlotVector._active)
            SlotVector.HideCurrent();
        if (HideWindow())
            return;
        if (RevertCar())
            return;
        GoToScene();
    }

    private bool HideWindow()
    {
        if (ME.Windows.GetCountCreated() <= 0)
            return false;
        Window lastWindow = ME.Windows.GetLastWindow();
        lastWindow.Hide();
        return true;
    }

    private bool RevertCar()
    {
        if (!testShow.isShowing)
            return false;
        testShow.Hide();
        GarageTopText.RevertView();
        ScrollItemView scrollItemView = scrollView.CenterScrollItemView();
        // With no centred item the preview is closed, but the stat, asset and police-line cleanup
        // below is skipped.
        if (scrollItemView == null || scrollItemView.item == null)
        {
            return true;
        }
        BuyableItem buyableItem = scrollItemView.item.BuyableItem;
        // A previewed car restores the whole car; any other item is reverted on the current car.
        if (buyableItem.itemType == BuyableItemType.Car)
        {
            GarageCarController.Instance.RevertBack();
        }
        else
        {
            GarageCarController.Instance.currentCar.Revert(buyableItem);
        }
        StatsManager.instance.ClearAddStats();
        scrollView.Unload();
        AssetsLoader.Unload();
        policeLines.SetActive(false);
        return true;
    }

    private void GoToScene()
    {
        Loading.LoadScene("StartMenu");
    }
}
