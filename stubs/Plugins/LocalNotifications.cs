// Stand-in for the device's local-notification service (no device here): keeps what is scheduled for the host and tests to read.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Notification { public string Text; public int Seconds; public DateTime FireDate; }
	public static readonly List<Notification> Scheduled = new List<Notification>();
	public static void Schedule(string text, int seconds) => Scheduled.Add(new Notification { Text = text, Seconds = seconds, FireDate = DateTime.Now.AddSeconds(seconds) });
	public static void CancelAll() => Scheduled.Clear();
}
