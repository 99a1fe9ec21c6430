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

    /// <summary>
    /// Far uses distance 14.3 and height 9.25, and near uses 9.3 and 5.8. Any other camera type
    /// leaves the follow values as they are.
    /// </summary>
    public void Init() {
        if (Constants.Default.GameCameraSettings == Constants.CameraType.FAR) {
            
            follow.distance = 14.3f;
            follow.height = 9.25f;
            
        }
            else if (Constants.Default.GameCameraSettings == Constants.CameraType.NEAR)
        {
            
            follow.distance = 9.3f;
            follow.height = 5.8f;
            
        }
        }


    protected virtual void OnDestroy()
    {
        instance = null;
    }
}
