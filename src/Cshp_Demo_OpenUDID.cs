#if UNITY_IOS
using UnityEngine;
using System.Runtime.InteropServices;

public class Cshp_Demo_OpenUDID : MonoBehaviour
{
	// Displays the current phone's UDID on an iOS device.	

	private Rect area = new Rect(10, 30, Screen.width, 50);
	
	// Add an iOS GUI pane to GameObject with string literal value of Open UDID's current value
	void Start(){
		gameObject.AddComponent("GUIText");
		guiText.text = "My iOS Device's Open UDID:   " + OpenUDID.GetUDID();
 	}
	
	// Add iOS Buttons to toggle opt out to true and false settings and display actions by redisplaying the new Open UDID value
	private void OnGUI()
    {
		// Begin the GUI Area
		GUILayout.BeginArea(area);

		if (GUILayout.Button("Set Opt Out, then Get Value"))
		{
			OpenUDID.setOptOut(true);
			gameObject.guiText.text = "My iOS Device's Open UDID after opting out:   " + OpenUDID.value();
		}
		if (GUILayout.Button("Set Dont Opt Out, then Get Value"))
		{
			OpenUDID.setOptOut(false);
			gameObject.guiText.text = "My iOS Device's Open UDID after opting in:   " + OpenUDID.value();
		}

		// End the GUI Area
		GUILayout.EndArea();
	}
	
}
#endif // UNITY_IOS
