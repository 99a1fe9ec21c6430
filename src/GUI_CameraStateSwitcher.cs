/*
 * Switches the garage camera between a zoomed-out view with the interface visible and a zoomed-in
 * view with it hidden. The switch is driven by a pinch gesture, the F and G keys, or Toggle.
 * Zooming in tweens the orbit distance, field of view and near clip plane over timeToSwitch
 * seconds, records which GUI elements were shown and hides them all. Zooming out tweens back and
 * re-shows only the recorded elements. Start must run before any zoom, because it sizes the
 * saved-state list and adjusts the zoomed-in field of view for the screen shape.
 */
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрыть интерфейс и приблизить камеру.
/// </summary>
public class GUI_CameraStateSwitcher : MonoBehaviour
{       
    public float timeToSwitch = 1.3f;
    public Showable[] GuiElements;
    public float pinchGestureDistance = 20f;
    
    [HideInInspector] public enum camState : int
    {
        OUT,
        IN
    }
    /// <summary>
    /// Holds one entry per GUI element, in GuiElements order. The index lookups assume GuiElements
    /// keeps the length it had at Start.
    /// </summary>
    private List<bool> showableStates;
    
    public Showable screenShotButton;
    public Showable LogoTexture;
    
    public float zoomInFov = 25.0f;
    public float zoomInDistance = 15.0f;
    
    public float zoomOutFov = 24.0f;
    public float zoomOutDistance = 23.0f;
    
    
    [HideInInspector] public camState state;
    
    [HideInInspector] public Tweener pinchTweener;
    [HideInInspector] public Tweener zoomTweener;
    [HideInInspector] public Tweener znearTweener;
    
	[HideInInspector] public Tweener[] topElementsTweener;
	[HideInInspector] public Tweener[] bottomElementsTweener;
	[HideInInspector] public Tweener[] leftElementsTweener;
	[HideInInspector] public Tweener[] rightElementsTweener;

    [HideInInspector] public Camera cam;
    
    /// <summary>
    /// Set by PinchUp and cleared by PinchDown. Both return early when it already matches, so a
    /// second zoom in the same direction starts no new tweens.
    /// </summary>
    private bool zoomedIn;
    
    //Работа с двумя тачами
    private Vector2 pinchBegin_1;
    private Vector2 pinchBegin_2;
    
    // Переключение камеры с клавиатуры.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F)) {
            PinchUp();
        }
        if (Input.GetKeyDown(KeyCode.G)) {
            PinchDown();
        }
    }
    
    void Start()
    {
        state = camState.OUT;
        showableStates = new List<bool>();
        
        foreach (var element in GuiElements) {
            showableStates.Add(element.showed);
        }
        
        cam = Camera.main;
        
        // For example, 1024x768 gives about 1.33 and keeps the zoom-in FOV at 25; 1280x800 gives
        // 1.6 and yields 23; 1920x1080 gives about 1.78 and yields 19.
        float aspect = (float)Screen.width / Screen.height;
        
        // The empty branch keeps the default for ratios strictly between 1.3 and 1.45. Ratios
        // below 1.3 or at 1.7 and above fall through to the last branch.
        if (aspect > 1.3f && aspect < 1.45f) {
        }else
        if (aspect >= 1.45f && aspect< 1.7f) {
            zoomInFov -= 2;
        }else 
            zoomInFov -= 6;
    }
    
    void OnEnable()
    {        
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
    }
    
    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        pinchBegin_1 = fingerPos1;
        pinchBegin_2 = fingerPos2;
    }
    
    private void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {        
        // Spreading the fingers apart zooms in. Pinching them together, or ending at the same
        // spacing, zooms out.
        float before = Vector2.Distance(pinchBegin_1, pinchBegin_2);
        float now = Vector2.Distance(fingerPos1, fingerPos2);
        
        if (before < now) {
            PinchUp();
        } else
            PinchDown();
    }
    
    void OnDisable()
    {    
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
    }
    
    // Переключение камеры.
    public void Toggle()
    {
        if (state == camState.IN) {
            PinchDown();
        }
        else {
            PinchUp();
        }
    }
    
    /// <summary>
    /// Flips the screenshot button and logo based on the button's current visibility, not on the
    /// zoom state, so the result depends on how the button starts. The logo is touched only when
    /// the button is assigned.
    /// </summary>
    private void careTakeScreenshotButton()
    {
       if (screenShotButton != null) {
            if (screenShotButton.showed) {
                screenShotButton.Hide();
                LogoTexture.Hide();
            } else{
                screenShotButton.Show();
                LogoTexture.Show();
            }
        }
    }
    
    private void PinchUp() {
        
        if (zoomedIn)
            return;
        state = camState.IN;
        
        cameraOrbitGarage orbit = cam.GetComponent<cameraOrbitGarage>();
        // The three tweens run together for timeToSwitch seconds. The near clip plane moves to 1
        // here and back to 8 on zoom out.
        pinchTweener = HOTween.To(orbit, timeToSwitch, new TweenParms()
            .Prop("distance", zoomInDistance));
        zoomTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
            .Prop("fieldOfView", zoomInFov));
        znearTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
            .Prop("nearClipPlane", 1));
               
        // Snapshots each element's visibility before hiding it, so PinchDown can restore exactly
        // the ones that were showing.
        int count = 0;
        foreach (var element in GuiElements) {
            showableStates[count++] = element.showed;
            element.Hide();
        }
        zoomedIn = true;
        
        careTakeScreenshotButton();
    }
    
    private void PinchDown() {
        if (!zoomedIn)
            return;
        state = camState.OUT;        
        
        cameraOrbitGarage orbit = cam.GetComponent<cameraOrbitGarage>();
        
        pinchTweener = HOTween.To(orbit, timeToSwitch, new TweenParms()
            .Prop("distance", zoomOutDistance));

        zoomTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
            .Prop("fieldOfView", zoomOutFov));
        
        znearTweener = HOTween.To(cam.camera, timeToSwitch, new TweenParms()
            .Prop("nearClipPlane", 8));        
       
        int count = 0;
        foreach (var element in GuiElements) {
            // Elements that were already hidden before zooming in stay hidden.
            if (showableStates[count++]) {
                element.Show();
            }
        }
        zoomedIn = false;
        
        careTakeScreenshotButton();
    }
}
