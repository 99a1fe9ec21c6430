/// <summary>Local notifications of the device (fuel refilled, upgrade delivered).</summary>
public class PushNotification
{
	public void ScheduleLocalNotification (string text, int seconds)
	{
		LocalNotifications.Schedule (text, seconds);
	}

	public void ClearAndScheduleLocalNotification (string text, int seconds)
	{
		LocalNotifications.CancelAll ();
		ScheduleLocalNotification (text, seconds);
	}
}
