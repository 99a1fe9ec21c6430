/*
 * Holds the names of stored preference entries and the location of the assets content file.
 */
using System.IO;
using UnityEngine;

namespace Constants
{
	public static class Prefs
	{
		public const string SAVE = "playerSave";
		public const string RACE_MANAGER = "raceManager";
		public const string PUSH_TO_SERVER = "pushToServer";
		public const string LOGIN_TO_GP = "loginToGP";
		public const string TRASSA_MANAGER = "trassaManager";
		public const string MISSION_MANAGER = "missionManger";
		public const string MUSIC_VOLUME = "music_volume";
		public const string SOUND_VOLUME = "sound_volume";
		public const string ASSETS_FILE = "assetscontent";
		public const string TUTORIAL = "tutorial";
		
		/// <summary>
		/// Unlike the constants, this static field is computed once, when the class is first used.
		/// It joins the persistent data folder with the assets key plus ".txt", giving
		/// assetscontent.txt in that folder.
		/// </summary>
		public static string ASSETS_FILE_PATH = Path.Combine (Application.persistentDataPath, Prefs.ASSETS_FILE + ".txt");
	}
}
