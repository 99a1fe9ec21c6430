/*
 * Holds scene names, with checks that compare them against the name of the level currently loaded.
 */
using System;
using UnityEngine;

namespace Constants
{
	public static class Scenes
	{
		public const string LOADING = "Loading";
		public const string CAR_SHOP = "carShop";
		public const string MENU = "StartMenu";
		public const string RACE_WINTER_DAY = "prototype_3_winter";
		public const string RACE_WINTER_NIGHT = "prototype_3_winter_night";
		public const string RACE_DESERT_DAY = "Desert_DAY";
		public const string RACE_DESERT_NIGHT = "Desert_NIGHT";
		public const string RACE_CITY_DAY = "City_DAY";
		public const string RACE_CITY_NIGHT = "City_NIGHT";
		public const string RACE_TUTORIAL = "City_DAY_tutorial";

		public static bool IsInCarShop(){
			return Application.loadedLevelName == CAR_SHOP;
		}

		public static bool IsNightScene() {
			// The name is lowercased before the search, so "City_NIGHT" matches. Any scene whose
			// name contains "_night" counts, not only the ones listed here.
			return Application.loadedLevelName.ToLower ().Contains ("_night");
		}

		/// <summary>
		/// Only the six listed scenes count. The tutorial scene returns false here and has its own
		/// check below.
		/// </summary>
		public static bool IsInGame()
		{
			var name = Application.loadedLevelName;
			return name == RACE_CITY_DAY || name == RACE_CITY_NIGHT || 
			  name == RACE_DESERT_DAY || name == RACE_DESERT_NIGHT || 
			  name == RACE_WINTER_DAY || name == RACE_WINTER_NIGHT;
		}

		public static bool IsTutorial()
		{
			return Application.loadedLevelName == RACE_TUTORIAL;
		}
	}
}
