/*
 * On click, fills the scroller with the upgrade entries and shows the buyable panel.
 */
using UnityEngine;

public class ScrollViewLoaderUpgradesClick : MonoBehaviour
{
    public ScrollViewLoader scrollViewLoader;
    public TestShow showBuyable;

    void OnClick()
    {
        scrollViewLoader.LoadUpgrades();
        showBuyable.Show();
    }
}
