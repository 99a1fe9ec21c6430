/*
 * On click, shares the current race's bonus points, cast to int, through FBUtil.ShareResult.
 */
using UnityEngine;

public class ShareFBButton : MonoBehaviour
{
    private void OnClick()
    {
        var points = DataModel.RaceManager.CurrentRace.PointsWithBonus;
        FBUtil.ShareResult((int)points);
    }
}
