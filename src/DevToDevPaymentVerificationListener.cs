/*
 * Starts receipt verification through DevToDevAnticheatAndroid, passing this GameObject's name,
 * and turns a one-letter result message in onPaymentVerified into a
 * DevToDevReceiptVerificationStatus that onPaymentVerifyFinished logs.
 */
using UnityEngine;

public class DevToDevPaymentVerificationListener : MonoBehaviour {
    public void VerifyPaymentWithBase64Receipt (string receipt, string signature = null, string publicKey = null) {
        // The signature and publicKey arguments are forwarded as null when the caller omits them.
        DevToDevAnticheatAndroid.Instance.verifyPaymentWithBase64Receipt (receipt, signature, publicKey, gameObject.name);
    }

    public void onPaymentVerifyFinished (DevToDevReceiptVerificationStatus status) {
        Debug.Log ("Verification status" + status);
    }

    private void onPaymentVerified (string message) {
        DevToDevReceiptVerificationStatus status;
        switch (message) {
            case "v":
                status = DevToDevReceiptVerificationStatus.Valid;
                break;
            case "n":
                status = DevToDevReceiptVerificationStatus.Invalid;
                break;
            case "i":
                status = DevToDevReceiptVerificationStatus.InternalError;
                break;
            case "s":
                status = DevToDevReceiptVerificationStatus.Sanbox;
                break;
            case "e":
                status = DevToDevReceiptVerificationStatus.ServerError;
                break;
            // Any other letter, and a null message, also maps to InternalError rather than
            // throwing.
            default:
                status = DevToDevReceiptVerificationStatus.InternalError;
                break;
        }
        // The status is always set before this call, since every branch, including default,
        // assigns it.
        onPaymentVerifyFinished (status);
    }
}
