/*
 * Exposes one UISprite field, icon, for other code to set.
 */
using UnityEngine;

public class SlotItemGUI : MonoBehaviour {
    public UISprite icon;
}
