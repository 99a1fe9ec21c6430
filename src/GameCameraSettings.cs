/*
 * Applies the configured camera mode to the follow camera, copying the matching distance and
 * height from the default constants for the far or near mode; any other mode leaves the follow
 * camera's current values as they are.
 */
using UnityEngine;
using ME;  

public class GameCameraSettings : MonoBehaviour
{
    public static GameCameraSettings instance;
    public CamSmoothFollow follow;
    
	void Start () 
    {
        Init();  
	}

    public void Init() {
        if (Constants.Default.GameCameraSettings == Constants.CameraType.FAR) {
            
            follow.distance = Constants.Default.cameraFarDistance;
            follow.height = Constants.Default.cameraFarHeight;
            
        }
            else if (Constants.Default.GameCameraSettings == Constants.CameraType.NEAR)
        {
            
            follow.distance = Constants.Default.cameraNearDistance;
            follow.height = Constants.Default.cameraNearHeight;
            
        }
        }


    protected virtual void OnDestroy()
    {
        instance = null;
    }
}
