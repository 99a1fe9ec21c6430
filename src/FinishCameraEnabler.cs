/*
 * Holds a static handle to the live instance from Awake until OnDestroy, so other code can switch
 * rendering from one assigned camera to the other.
 */
using UnityEngine;

/// <summary>
/// Finish camera enabler.
/// </summary>
public class FinishCameraEnabler : MonoBehaviour {
	
    public Camera disableCamera;
    public Camera enableCamera;
	
	public static FinishCameraEnabler Instance
	{
		get;
		private set;
	}

    void Awake() {
		Instance = this;
	}
	
	public void Activate()
	{
		enableCamera.enabled = true;
		disableCamera.enabled = false;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
}
