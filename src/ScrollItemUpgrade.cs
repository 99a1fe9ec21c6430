/*
 * Shows the last available item of one type for the current car in its ScrollItemView; an empty
 * result leaves the view unchanged.
 */
using System.Linq;
using UnityEngine;

public class ScrollItemUpgrade : MonoBehaviour
{
    public ScrollItemView scrollItemView;
    public BuyableItemType itemType;

    public void Init()
    {
        var car = DataModel.Inventory.CurrentCar;

		GarageManager.Instance.GetItems (car, itemType, (list) => {
			if (list.Count == 0) return;

			BuyableItemView item = list.Last();
			scrollItemView.Init(item);
		});
    }
}
