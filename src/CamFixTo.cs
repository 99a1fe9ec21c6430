/*
 * Copies the Pos transform's position and rotation onto this object every frame, in LateUpdate.
 */
using UnityEngine;

public class CamFixTo : MonoBehaviour {

    public Transform Pos;

    void LateUpdate()
    {
        transform.position = Pos.transform.position;
        transform.rotation = Pos.transform.rotation;
    }

}
