/*
 * Toggles the camera-state switcher each time the button is clicked.
 */
using UnityEngine;

public class CamStateButton : MonoBehaviour
{
    public GUI_CameraStateSwitcher switcher;

	private void OnClick () {
		switcher.Toggle();
	}
}
