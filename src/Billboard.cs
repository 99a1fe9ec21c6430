/*
 * Each LateUpdate, turns this object to face a camera, the main camera unless one is assigned.
 * lookAt limits the turn to the vertical axis.
 */
using UnityEngine;

public class Billboard : MonoBehaviourExt
{
    public bool lookAt;
    public Transform cam;

    void Start()
    {
        if (cam == null) cam = Camera.main.transform;
    }
    void LateUpdate()
    {
        if (cam != null)
        {
            if (lookAt)
            {
                Vector3 v = transform.eulerAngles;
                transform.LookAt(cam);
                // Puts back the original pitch and roll, so only the yaw from LookAt is kept.
                transform.eulerAngles = new Vector3(v.x, transform.eulerAngles.y, v.z);
            }
            else
            {
                transform.rotation = cam.rotation;
            }
        }
    }
}
