/*
 * Opens a support email whose body includes the player ID, bundle version, device model and
 * operating system.
 */
using UnityEngine;

/// <summary>
/// Отправка e-mail.
/// </summary>
public class SendMailButton : MonoBehaviour
{	
	void OnClick()
	{
		string versionOS = SystemInfo.operatingSystem;
		string deviceModel = SystemInfo.deviceModel;
		string id = DataModel.PlayerInfo.UID;
		Debug.Log("id: "+id);
		string version = BundleUtilities.BundleVersion;
		string subject = Localization.Get("EmailSubjectKey");
		string body1 = Localization.Get("EmailBodyKey1");
		// The localized template receives these as placeholders 0 to 3, in this order.
		body1 = string.Format(body1,id,version,deviceModel,versionOS);
		string body2 = Localization.Get("EmailBodyKey2");
		SendMail("support@studio.example",subject,body1+body2);
	}
	
	public static void SendMail(string email, string subject, string body) {
		string uri = "mailto:" + email +"?subject="+ WWW.EscapeURL(subject) +"&body="+ WWW.EscapeURL(body);
		uri = uri.Replace("+","%20");
		GameAnalyticsEvents.SendMail();
		Application.OpenURL(uri);
	}
}
