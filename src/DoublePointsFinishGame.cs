/*
 * Offers a reward video at the end of a race. Once the video plays to the end, it doubles the
 * race's score and money multipliers and refreshes the finish list.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Двойные очки в конце игры - x2
/// </summary>
public class DoublePointsFinishGame : MonoBehaviour
{		
	public GameFinishScrollDelegate finishScrollDelegate;	
	public DynamicScrollView scrollView;
	public AnimationMultipleLabels animationLabels;
	
	void Start()
	{
		gameObject.SetActive(VideoManager.CanShowVideo());
	}
	
	/// <summary>
	/// Only a fully watched video has any effect. Hiding the button in the callback stops a second
	/// doubling.
	/// </summary>
	void OnClick()
	{
		VideoManager.ShowVideo (delegate(ShowResult result) {
			if (result != ShowResult.Finished)
				return;
			
			gameObject.SetActive (false);
			
			Race.raceCombos.Multiply(BoosterType.Scores, 2.0f);
			Race.raceCombos.Multiply(BoosterType.Money, 2.0f);
			finishScrollDelegate.UpdateView ();
			int count = finishScrollDelegate.Count;
			RaceCombos combos = Race.raceCombos;
			// Rewrites the views at the last two positions of the list with the gold and points
			// bonus captions and their new percentages.
			Process (scrollView.GetObjectAt (count - 2), "ExtraGoldKey", combos.goldBonus.PlusPercent());
			Process (scrollView.GetObjectAt (count - 1), "ExtraPointsKey", combos.pointsBonus.PlusPercent());
			animationLabels.StartAnimation();
		});
	}
	
	void Process(GameObject go, string caption, string value)
	{
		ScrollItemPropertyView view = go.GetComponent<ScrollItemPropertyView>();
		ItemProperty item = new ItemProperty(Localization.Get (caption), value, null);
		view.Init (item);
	}
}
