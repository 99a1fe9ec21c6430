/*
 * Receives click messages and takes no action on them.
 */
using UnityEngine;
using ME;   

public class UpgradeModeButton : MonoBehaviour
{
    void OnClick()
    {
    }
}
