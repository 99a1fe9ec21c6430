/*
 * Each event becomes one Debug.Log line starting with "Analytics:", carrying the event's id,
 * level, combo count, booster type or star count.
 */
using UnityEngine;

/// <summary>
/// Game events for analytics; with no analytics service here they go to the log.
/// </summary>
public static class GameAnalyticsEvents
{
	public static void Buy(BuyableItem item) { Debug.Log("Analytics: buy " + item.id); }
	public static void BoughtBooster(BoosterType type) { Debug.Log("Analytics: booster " + type); }
	public static void NewLevel(int level) { Debug.Log("Analytics: level " + level); }
	public static void ReportAchievement(UserAction action) { Debug.Log("Analytics: achievement " + action.id); }
	public static void ReportCombo(int combo) { Debug.Log("Analytics: combo " + combo); }
	/// <summary>
	/// A null mode logs an empty mission type, so a race started without a pick mode still logs
	/// instead of throwing.
	/// </summary>
	public static void ReportStart(Race race, PickRaceMode mode) { Debug.Log("Analytics: race start " + (mode == null ? "" : mode.missionType.ToString())); }
	/// <summary>
	/// Only the star count goes into the line.
	/// </summary>
	public static void ReportFinish(Race race, int stars, PickRaceMode mode) { Debug.Log("Analytics: race finish, stars " + stars); }
	public static void SendMail() { Debug.Log("Analytics: mail"); }
	public static void ShowVip() { Debug.Log("Analytics: vip"); }
}
