/*
 * Asks a public IP geolocation service for the caller's location and hands the result to the
 * callback as a Country.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class CountryUtils
{
	public static string LookupUrl = "http://ip-api.com/json";

	public CountryUtils()
	{
	}
	
	public static void GetCountryInformation (Action<Country> callback)
	{
		// On a download error the callback still receives an empty Country whose IsValid is false,
		// so callers must check it. A null callback is skipped.
		Loom.Download (LookupUrl, null, 
			(Result< string > result) => {
				var country = new Country ();
				if (!result.HasError) {
					var json = Json.Deserialize (result.value) as Dictionary<string, object>;
					country.LoadFromDictionary (json);
				} 

				if (callback != null) {
					callback (country);
				}
			}
		);
	}
}
