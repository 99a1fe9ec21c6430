/*
 * On click, revives the player's car with video as reason.
 */
using UnityEngine;

public class ForceReviveButton : MonoBehaviour
{
    void OnClick()
    {
        GamePlayManager.instance.ReviveCar(ReviveReason.Video);
    }
}
