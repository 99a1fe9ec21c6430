/*
 * Holds Android store identifiers and purchase-data field names, with helpers that sort a product
 * id into one of the product kinds.
 */
using System;

namespace Constants
{
	public static class Android
	{
		public const string GOOGLE_PLAY_SERVER= "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		public const string ADMOB_FULL_SCREEN_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
		public const string APP_ID = "me.draralor.trafficnation";

		public const string SIGNATURE = "signature";
		public const string TOKEN = "purchaseToken";
		public const string JSON = "json";
		public const string TANKAGE_COST = "me.draralor.trafficnation.increasetankage";
		public const string VIP_UPGRADE = "me.draralor.trafficnation.vipupgrade";
		public const string UPGRADE = "me.draralor.trafficnation.upgrade";

		public static bool IsTankage(string id) {
			return id.Equals (TANKAGE_COST);
		}

		public static bool IsVipUpgrade(string id) {
			return id.Equals (VIP_UPGRADE);
		}

		/// <summary>
		/// Unlike the two exact-match checks, this accepts the upgrade id itself or any longer id
		/// that starts with it. A null id throws in all three checks.
		/// </summary>
		public static bool IsUpgrade (string id) {
			return id.StartsWith (UPGRADE);
		}
	}
}
