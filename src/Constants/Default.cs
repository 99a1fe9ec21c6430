/*
 * Holds default settings and tuning numbers for the game: starting balances, money and score
 * multipliers, revive and ad counts, camera offsets and slot counts. The first four fields are
 * mutable statics, so code can change them at run time for the whole process. The rest are
 * compile-time constants, copied into the code wherever they are used.
 */
using Controllers;

namespace Constants
{
	public static class Default
    {
		public static bool RECORDREPLAY = false;
		public static bool HDAndroid = false;
		public static ControllType controllType= ControllType.WHEEL;
		public static CameraType GameCameraSettings = CameraType.NEAR;

		public const string CAR = "CarAstar";
		public const float POINTS_EXP_MULTIPLIER = 0.1f;
		
        public const int GOLD = 500;
        public const int CASH = 0;
        
		public const int REVIVE_COUNT = 3;
		public const string PLAYER_NAME = "Player";

		public const int SHOW_ADS_COUNT = 4;
		public const int VIP_EXTRA_MONEY = 40000;
		public const int CHEATER_MAX_MONEY= 10000000;

		public const int NEAR_MISS_MONEY  = 5;
		public const int DISTANCE_MULTIPLIER_MONEY= 10;
		public const int TIME_OVER_N_MULTIPLIER_MONEY = 15;
		public const int TIME_ON_LANE_MULTIPLIER_MONEY= 3;

		public const int DISTANCE_SCORE_MULTIPLIER = 15;
		public const int TIME_OVER_N_SCORE_MULTIPLIER= 25;
		public const int TIME_ON_LANE_SCORE_MULTIPLIER= 7;
		public const int NEAR_MISS_SCORE_MULTIPLIER=  5;
		public const float FUEL_USAGE_FACTOR= 1.0f;
		
		public const float DISTANCE_MULTIPLIER= 0.1f;
		public const float TIME_OVER_N_MULTIPLIER= 0.1f;

		public const float NEARMISS_DISTANCE= 1.0f;
		public const float SPEED_OVER_N= 0.9f;

		public const int REVIVE_COST= 500;
		public const int MIN_RATE_COST= 25000;

		/// <summary>
		/// The far camera sits both farther back and higher than the near one: 14.3 against 9.3 for
		/// distance, 9.25 against 5.8 for height.
		/// </summary>
		public const float cameraFarDistance = 14.3f;
		public const float cameraFarHeight = 9.25f;

		public const float cameraNearDistance = 9.3f;
		public const float cameraNearHeight = 5.8f;

		public const int SLOTS_COUNT = 11;
		public const int UPGRADE_SLOTS_COUNT = 6;
    }
}
