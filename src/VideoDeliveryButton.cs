/*
 * Hides itself when no video can be shown; on click it plays a video and, only if the video
 * finished, force-applies the selected item.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoDeliveryButton : MonoBehaviour
{
	public BuyButton buyButton;

	void Start ()
	{
		if (!VideoManager.CanShowVideo ()) {
			gameObject.SetActive (false);
		}
	}

	void OnClick ()
	{
		VideoManager.ShowVideo ((ShowResult result) => {
			if (result != ShowResult.Finished)
				return;

			buyButton.FinishApplying (BuyButton.Instance.selectedItem, true);
		});
	}
}
