/*
 * Debug helper: pressing 2 opens the FinishGame window and pressing 3 the GamePause window.
 */
using UnityEngine;

public class WindowsTest : MonoBehaviour {

	void Start () {
	
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			ME.Windows.Show(ME.Windows.WindowType.FinishGame);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			ME.Windows.Show(ME.Windows.WindowType.GamePause);
		}
	}
}
