/*
 * Holds localization keys for stats, shop buttons and notices, plus a mapping from a buyable item
 * type to the key of its shop button.
 */
using System;

namespace Constants
{
	public static class Translations
	{
		/// <summary>
		/// The _VAL names and the plain names point to different keys. For example, DISTANCE_VAL
		/// gives "DistanceStatKey" while DISTANCE gives "DistanceStatisticsKey".
		/// </summary>
		public const string SCORE = "ScoreStatKey";
		public const string DISTANCE_VAL= "DistanceStatKey";
		public const string DISTANCE_OVER_N_VAL = "TimeSpeedStatKey";
		public const string DISTANCE = "DistanceStatisticsKey";
		public const string DISTANCE_OVER_N= "TimeSpeedStatisticsKey";
		public const string COINS = "GoldStatKey";
		public const string NEAR_MISS = "NearmissStatKey";
		public const string CAR_BONUS = "PrestigeStatKey";
		public const string ONCOMING_LINE = "OncomingLaneStatKey";
		public const string TIME= "TimeStatKey";
		public const string MISSION = "MissionStatKey";
		public const string COMBO_KEY = "COMBOKey";

		public const string DISK = "DisksButtonKey";
		public const string VYNIL = "VinylButtonKey";
		public const string CAR = "CarButtonKey";
		public const string COLOR = "PaintButtonKey";
		public const string UPGRADE = "UpgradeButtonKey";
		public const string ENGINE = "EngineButtonKey";
		public const string TRANSMISSION = "TransmissionButtonKey";
		public const string TURBO = "TurboButtonKey";
		public const string BRAKES = "BrakesButtonKey";
		public const string HEALTH = "HealthButtonKey";
		public const string NITRO = "NitroKey";
		public const string EXTRA_POINTS = "ExtraPointsKey";
		public const string EXTRA_GOLD = "ExtraGoldKey";
		public const string TRASSA_COST = "TrassaKey";
		public const string BOOSTER_COST = "7$";
		
		public const string MISSION_COMPLETED = "MissionCompletedKey";
		public const string ACHIEVEMENT = "AchievementKey";
		public const string LOW_LEVEL = "LowLevelKey";
		public const string UPGRADE_TIME_COMPLETED = "UpgradeCompletedKey";
		
		/// <summary>
		/// Each of the eleven listed item types maps to exactly one button key. For example,
		/// BuyableItemType.Turbo returns "TurboButtonKey". Any other value throws instead of
		/// returning a fallback key, so callers must pass only the listed types.
		/// </summary>
		public static string KeyForItemType(BuyableItemType item) {
			switch (item) {
		case BuyableItemType.Car: 
			return CAR;
		case BuyableItemType.Color:
			return COLOR;
		case BuyableItemType.Disk: 
			return DISK;
		case BuyableItemType.Upgrade:
			return UPGRADE;
		case BuyableItemType.Vynil:
			return VYNIL;
		case BuyableItemType.Engine:
			return ENGINE;
		case BuyableItemType.Transmission:
			return TRANSMISSION;
		case BuyableItemType.Turbo:
			return TURBO;
		case BuyableItemType.Brakes:
			return BRAKES;
		case BuyableItemType.Health:
			return HEALTH;
		case BuyableItemType.Nitro:
			return NITRO;
		default:
			throw new System.Exception("Unknown type");
			}
		}
	}
}
