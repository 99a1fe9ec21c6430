/*
 * Shows a flat arrow pointing toward TrafficGenerator's current pursuit cop, and changes the
 * CamSmoothFollow camera framing while the arrow is shown. Enabling the object tweens the camera's
 * distance, height and targetHeightRatio to pursuit values. Disabling kills those tweens and
 * tweens back to near or far values read from Constants.Default. Each frame, Update resets the
 * arrow's pivot and scale, turns the pivot toward the cop and narrows the arrow as the cop gets
 * farther away. The static instance is set in Awake, and Start deactivates the object so it begins
 * hidden.
 */
using UnityEngine;

public class CopDirectionVFX : MonoBehaviour {

    public static CopDirectionVFX instance;
    public Transform Axis;
    public Transform Arrow;
    public float yCoord;
    private Vector3 earth;
    private Vector3 initialPos;
    private Vector3 initialScale;
    public float offset = 0.1f;
    
    public bool forward = true;

    //Camera behaviour machine
    private Holoville.HOTween.Tweener distTw;
    private Holoville.HOTween.Tweener heightTw;
    private Holoville.HOTween.Tweener targetTw;

    void Awake()
    {
        // Captures the rest pose that Update restores at the start of every frame.
        initialPos = this.Axis.transform.localPosition;
        initialScale = this.Arrow.transform.localScale;
        instance = this;
    }
    
    void Start() {
        // Awake and OnEnable have already run by now, so this deactivation fires OnDisable, which
        // tweens the camera back to its normal framing.
        this.gameObject.SetActive(false);	
    }
    
    void OnDestroy() {
        if (instance != null) {
            instance = null;	
        }		
    }
    
    void OnEnable()
    {
        // Kills any tween left over from the last enable or disable, so two tweens never drive the
        // same camera property at once.
        if (distTw != null)
        {
            distTw.Kill();
        }

        if (heightTw != null)
        {
            heightTw.Kill();
        }

        if (targetTw != null)
        {
            targetTw.Kill();
        }

        // Pursuit framing: distance eases to 14 over 1.5 s, while height eases to 8 and
        // targetHeightRatio to 0.21 over 0.7 s.
        distTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                              1.5f,
                                              new Holoville.HOTween.TweenParms().Prop("distance", 14)
                                                                      .Ease(Holoville.HOTween.EaseType.EaseOutSine));

        heightTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                                0.7f,
                                                new Holoville.HOTween.TweenParms().Prop("height", 8)
                                                                        .Ease(Holoville.HOTween.EaseType.EaseOutSine));

        targetTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                                0.7f,
                                                new Holoville.HOTween.TweenParms().Prop("targetHeightRatio", 0.21f)
                                                                        .Ease(Holoville.HOTween.EaseType.EaseOutSine));

    }
    
    void OnDisable()
    {
        
        if (distTw != null)
        {
            distTw.Kill();
        }

        if (heightTw != null)
        {
            heightTw.Kill();
        }

        if (targetTw != null)
        {
            targetTw.Kill();
        }

        float distance, height;

        // Any setting other than FAR gets the NEAR framing.
        switch (Constants.Default.GameCameraSettings) {
            case Constants.CameraType.FAR:
                distance = Constants.Default.cameraFarDistance;
                height = 14.3f;
                break;
            default:
            case Constants.CameraType.NEAR:
                distance = Constants.Default.cameraNearDistance;
                height = Constants.Default.cameraNearHeight;
                break;
        }

        // The old tweens are already killed at this point, so with no camera follower the method
        // stops and leaves nothing running.
        if (CamSmoothFollow.instance == null)
        {
            return;
        }

        // Returns distance over 1 s, and height and targetHeightRatio over 0.5 s; the ratio goes
        // back to 0.3 under either camera setting.
        distTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                              1f,
                                              new Holoville.HOTween.TweenParms().Prop("distance", distance)
                                                                      .Ease(Holoville.HOTween.EaseType.EaseOutSine));

        heightTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                                0.5f,
                                                new Holoville.HOTween.TweenParms().Prop("height", height)
                                                                        .Ease(Holoville.HOTween.EaseType.EaseOutSine));

        targetTw = Holoville.HOTween.HOTween.To(CamSmoothFollow.instance,
                                                0.5f,
                                                new Holoville.HOTween.TweenParms().Prop("targetHeightRatio", 0.3f)
                                                                        .Ease(Holoville.HOTween.EaseType.EaseOutSine));

    }
    
    void Update () {
        // Restoring the captured pose first keeps each frame's rotation and scale from building on
        // the last frame's. It also leaves the arrow at rest when there is no pursuit cop.
        this.Axis.transform.localPosition = initialPos;
        this.Arrow.transform.localScale = initialScale;
        earth = this.transform.position;
        earth.y = yCoord + offset;
        if (TrafficGenerator.instance.currentPursuitCop != null)
        {
            // Forward is straight down so the arrow lies flat on the ground. The up hint is the
            // direction from the cop to the pivot, which LookRotation projects onto the horizontal
            // plane to set the arrow's heading.
            this.Axis.transform.rotation = Quaternion.LookRotation(-Vector3.up, this.Axis.transform.position - TrafficGenerator.instance.currentPursuitCop.transform.position);
            float distance = (TrafficGenerator.instance.currentPursuitCop.transform.position - this.transform.position).magnitude;
            Vector3 scale = initialScale;
            // Only the arrow's width changes: the cop's distance goes to GameSystem.mapRange with
            // ranges 7 to 30 and 1.3 to 0.6, and the result is clamped to 0.3 to 1.3.
            scale.x = Mathf.Clamp(GameSystem.mapRange(7f, 30f, 1.3f, 0.6f, distance), 0.3f, 1.3f);
            this.Arrow.transform.localScale = scale;
        }
        
    }
}
