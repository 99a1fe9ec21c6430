/*
 * Holds the active social network, Facebook at start, and raises SocialNetworkChanged on every
 * assignment, even of the same network.
 */
using System;

namespace ObreDor.Social
{
	public static class SocialNetworkManager
	{
		static ISocialNetwork currentSocial = new FBSocialNetwork ();

		public static event Action SocialNetworkChanged;

		public static ISocialNetwork CurrentSocial {
			get { return currentSocial; }
			set {
				currentSocial = value;
				SocialNetworkChanged.CallCallback ();
			}
		}
	}
}
