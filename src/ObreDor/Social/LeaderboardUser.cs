using System.Collections.Generic;

namespace ObreDor.Social
{
	/// <summary>A player's entry in the social leaderboard, as the updateUser cloud function takes it.</summary>
	public class LeaderboardUser
	{
		public string userId;
		public string fullName;
		public string image;

		public Dictionary<string, object> Save ()
		{
			return new Dictionary<string, object> {
				{ "userId", userId },
				{ "fullName", fullName },
				{ "image", image }
			};
		}
	}
}
