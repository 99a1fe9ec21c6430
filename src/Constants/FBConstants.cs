/*
 * Holds sharing keys and links, and the local path of the user's avatar image. That path joins
 * Unity's persistent data folder with the fixed file name each time it is read.
 */
using System.IO;
using UnityEngine;

namespace Constants
{
	public static class FBConstants
	{
		private const string FILE_NAME = "user.png";
		public const string LINK = "http://link.example/xracerfb";

		public const string LINK_CAPTION_KEY = "LinkCaptionKey";
		public const string LINK_NAME_KEY = "LinkNameKey";
		public const string SHARE_CAPTION_KEY = "ShareCaptionKey";
		public const string SHARE_DESCRIPTION_KEY = "ShareDescriptionKey";
		public const string IMAGE_DEFAULT = "https://images.example/default_share.png";

		public static string UserAvatar {
			get {
				return Path.Combine (Application.persistentDataPath, FILE_NAME);
			}
		}
	}
}
