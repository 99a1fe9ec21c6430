/*
 * One entry in the garage item scroller: it holds a buyable item and shows its icon, label and
 * owned marker. On click it sets up the buy button and top text and previews the item on the
 * current car.
 */
using RCGame;
using UnityEngine;

public class ScrollItemView : MonoBehaviourExt
{
    [System.NonSerialized]
    [HideInInspector]
    public BuyableItemView item;

    public UITexture texture;
    public UILabel text;
    public GameObject boughtIcon;

    public void Init(BuyableItemView itemView)
    {
        item = itemView;

        // Icon and label are set only for types ordered before DdShowcase in the enum, or for Car;
        // other types keep what the prefab shows.
        if (itemView.BuyableItem.itemType < BuyableItemType.DdShowcase || itemView.BuyableItem.itemType == BuyableItemType.Car)
        {
            texture.mainTexture = itemView.icon;
            text.text = itemView.label;
        }

        UpdateOwn();
    }

    public void UpdateOwn()
    {
        // Either may be unset, e.g. after Unload or when no marker is wired, so the update is
        // skipped.
        if (item == null || boughtIcon == null)
        {
            return;
        }

        bool hasItem = DataModel.Inventory.IsInInventory(item.BuyableItem);
        boughtIcon.SetActive(hasItem);
    }

    void OnClick()
    {
        if (item == null)
        {
            return;
        }

        var currentCar = GarageCarController.Instance.currentCar;
        // Marks this entry as already chosen, so the scroll view's centring callback does not send
        // it another click.
        BuyButton.Instance.scrollView.previousChosenObject = gameObject;
        BuyButton.Instance.Init(item.BuyableItem);
        BuyButton.Instance.SetCosts(item.BuyableItem);

        GarageTopText.UpdateView(item);

        if (currentCar != null)
        {
            item.Preview(currentCar.carResources, false);
        }

        AssetsLoader.Unload();
    }

    /// <summary>
    /// Clearing the item makes later clicks and ownership updates do nothing until Init runs again.
    /// </summary>
    public void Unload()
    {
        item = null;
    }
}
