/*
 * Asks DevToDevAnticheatAndroid to verify device time, passing this GameObject's name, and maps
 * the one-letter reply in onTimeVerified to a DevToDevTimeVerificationStatus that
 * onTimeVerifyFinished logs.
 */
using UnityEngine;

public class DevToDevTimeVerificationListener : MonoBehaviour {
    public void CheckTime () {
        DevToDevAnticheatAndroid.Instance.verifyTime (gameObject.name);
    }

    public void onTimeVerifyFinished (DevToDevTimeVerificationStatus status) {
        Debug.Log ("Verification status" + status);
    }

    private void onTimeVerified (string message) {
        DevToDevTimeVerificationStatus status;
        switch (message) {
            case "f":
                status = DevToDevTimeVerificationStatus.Forward;
                break;
            case "r":
                status = DevToDevTimeVerificationStatus.Rewind;
                break;
            // Any letter other than f or r, and a null message, counts as Valid.
            case "v":
            default:
                status = DevToDevTimeVerificationStatus.Valid;
                break;
        }
        onTimeVerifyFinished (status);
    }
}
