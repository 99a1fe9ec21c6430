// Stand-in for the devtodev Android anti-cheat plug-in (no server here): replies at once by SendMessage to the named object; a payment receipt is always invalid ("n"), the device time always valid ("v").
using UnityEngine;

public enum DevToDevReceiptVerificationStatus { Valid, Invalid, InternalError, Sanbox, ServerError }
public enum DevToDevTimeVerificationStatus { Valid, Forward, Rewind }

public class DevToDevAnticheatAndroid
{
	public static DevToDevAnticheatAndroid Instance { get; } = new DevToDevAnticheatAndroid();
	public void verifyPaymentWithBase64Receipt(string receipt, string signature, string publicKey, string gameObjectName) => Reply(gameObjectName, "onPaymentVerified", "n");
	public void verifyTime(string gameObjectName) => Reply(gameObjectName, "onTimeVerified", "v");
	static void Reply(string name, string method, string message)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) go.SendMessage(method, message);
	}
}
