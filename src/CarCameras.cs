/*
 * Manages a car's fixed cameras as a cycle with an "off" slot: Start disables every fixed and
 * mirror camera and records the driver view's starting angles, Next steps the selected index, and
 * Update keeps the selected camera's enabled flag matching showFixedCams each frame.
 */
using UnityEngine;

public class CarCameras : MonoBehaviour {
  public bool showFixedCams = false;
  public int startupFixedCam = 0;
  public Camera[] FixedCameras;
  public Camera MirrorLeft;
  public Camera MirrorRight;
  public Camera MirrorRear;

  public Transform CameraLookAtPoint;
  public Transform DriverFront;

  public float viewMinHeight = 0.0f;

  /// <summary>
  /// Index of the selected fixed camera, or -1 when none is selected.
  /// </summary>
  private int m_currentFixedCam;

  public float viewDistance = 10.0f;
  public float viewHeight = 3.5f;
  public float viewDamping = 3.0f;

  public float viewMinDistance = 3.8f;

  private Vector3 m_DriverViewAngles;
  public Vector3 getDriverViewAngles() {
    return m_DriverViewAngles;
  }

  void Start () {
    m_currentFixedCam = startupFixedCam;
    // A startup index past the array end falls back to -1; otherwise Update enables the chosen
    // camera once showFixedCams is set, since the loop below disables them all.
    if (m_currentFixedCam >= FixedCameras.Length)
      m_currentFixedCam = -1;

    for (int i = 0; i < FixedCameras.Length; ++i) FixedCameras[i].enabled = false;
    if (MirrorLeft) MirrorLeft.enabled = false;
    if (MirrorRight) MirrorRight.enabled = false;
    if (MirrorRear) MirrorRear.enabled = false;

    if (DriverFront) {
      CamFreeView camViewScript = DriverFront.GetComponent<CamFreeView>();
      if (camViewScript)
        camViewScript.enabled = false;

      m_DriverViewAngles = DriverFront.localEulerAngles;
    }
  }

  public void Next() {
    if (FixedCameras.Length == 0)
      return;

    // With three cameras at index 2, Next disables camera 2, reaches 3 and wraps to -1; the
    // following call selects camera 0.
    if (m_currentFixedCam >= 0) {
      /// If the camera is being shown, disable it/advance to the next one.
      FixedCameras[m_currentFixedCam++].enabled = false;
      if (m_currentFixedCam < FixedCameras.Length)
        FixedCameras[m_currentFixedCam].enabled = true && showFixedCams;
      else
        m_currentFixedCam = -1;
    }
    else {
      m_currentFixedCam = 0;
      FixedCameras[m_currentFixedCam].enabled = true && showFixedCams;
    }
  }

  void Update() {
    if (m_currentFixedCam >= 0) {
      if (showFixedCams && !FixedCameras[m_currentFixedCam].enabled)
        FixedCameras[m_currentFixedCam].enabled = true;

      if (!showFixedCams && FixedCameras[m_currentFixedCam].enabled)
        FixedCameras[m_currentFixedCam].enabled = false;
    }
  }
}
