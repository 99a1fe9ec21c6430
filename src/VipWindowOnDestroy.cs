/*
 * When this object is destroyed inside the car shop scene, the VIP window check runs again.
 */
using UnityEngine;

public class VipWindowOnDestroy : MonoBehaviour
{
    void OnDestroy()
    {
        if (Constants.Scenes.IsInCarShop())
        {
            VipWindowController.TryToShow();
        }
    }
}
