/*
 * On click, installs the selected item by applying it with carInstall set.
 */
using UnityEngine;

public class InstallButton : MonoBehaviour
{
	public BuyButton buyButton;

	void OnClick ()
	{
		var item = BuyButton.Instance.selectedItem;
		buyButton.FinishApplying (item, false, true);
	}
}
