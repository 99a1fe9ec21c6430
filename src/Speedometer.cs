/*
 * Each frame, turns this object about Z by the local player's car speed, passing half the squared
 * speed through GameSystem.mapRange between the two angle fields.
 */
using App42.Scripts.Utils;
using UnityEngine;

public class Speedometer : MonoBehaviourExt {

    CarControl car;
    float minAngle = 478f;
    float maxAngle = 245f;

    // Use this for initialization
    void Start() {
        if (LocalPlayer.instance.motor != null) {
            car = LocalPlayer.instance.motor.control;
        }
    }

    // Update is called once per frame
    void Update() {

        if (car == null) return;

        float rotation = GameSystem.mapRange(0, 1.9f, minAngle, maxAngle, (car.currentSpeed * car.currentSpeed) / (2.0f));
        // maxAngle is the smaller number, so it fills Clamp's lower bound.
        rotation = Mathf.Clamp(rotation, maxAngle, minAngle);

        // Resetting first makes the rotation absolute instead of piling up each frame.
        transform.rotation = Quaternion.identity;
        transform.Rotate(0, 0, rotation);

    }
}
