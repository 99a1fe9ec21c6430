/*
 * On click, fills the scroller with items of itemType and shows the buyable panel.
 */
using UnityEngine;

public class ScrollViewLoaderClick : MonoBehaviour
{
    public ScrollViewLoader scrollViewLoader;
    public BuyableItemType itemType;
    public TestShow showBuyable;

    void OnClick()
    {
        scrollViewLoader.LoadItems( itemType );
        showBuyable.Show();
    }
}
