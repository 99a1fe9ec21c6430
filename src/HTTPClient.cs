/*
 * Sends the game's server requests as string dictionaries through Loom.Download. Each request
 * takes two round trips: GetToken first sends the uid to /api/token and reads a 'token' field from
 * the JSON reply. PrepareDictionary then adds that token, a signature derived from it and the uid
 * to the request's fields. An empty or missing token ends the request with a "connection error"
 * Result instead of calling the endpoint. Replies are passed on unparsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;
		
public class HTTPClient  
{
	/// <summary>
	/// Base address prepended to every endpoint path below.
	/// </summary>
	public static string Server = "http://203.0.113.10:3754";

	public static void Register(string id, Loom.WWWCallback callback)
	{
		GetToken(id, token=>{
			if(string.IsNullOrEmpty(token)) {
				RaiseCallback(callback, new Result<string>(null,"connection error"));
				return;
			}
			
			// Register uses its id argument rather than the stored UID, and it is the only call
			// that adds the platform name.
			var dict = PrepareDictionary(token, id);
			dict.Add("platform", Application.platform.ToString());
			
			Loom.Download(Server+"/api/register",dict,result=>{
				RaiseCallback(callback,result);
			});
		});
	}

	public static void Save(string payload, Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		
		GetToken( uid, token=>{
			if(string.IsNullOrEmpty(token)) {
				RaiseCallback(callback, new Result<string>(null,"connection error"));
				return;
			}
			
			var dict = PrepareDictionary( token,uid);
			dict.Add("payload",payload);
		
			Loom.Download(Server+"/api/save", dict, result=>{
				RaiseCallback(callback,result);
			});
		});
	}
	
	public static void FacebookHighscores()
	{
		
	}
	
	public static void SendProfile(string country, string pushToken, string accountName, string profileVersion, string facebookID, Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		
		GetToken(uid,token=>{
			if(string.IsNullOrEmpty(token)) {
				RaiseCallback(callback, new Result<string>(null,"connection error"));
				return;
			}
			
			var dict = PrepareDictionary(token,uid);
			// Optional fields are added only when non-empty, so the server sees absent keys rather
			// than blank values.
			if(!string.IsNullOrEmpty(country)) dict.Add("country",country);
			if(!string.IsNullOrEmpty(pushToken)) dict.Add ("token",pushToken);
			if(!string.IsNullOrEmpty(accountName)) dict.Add("account",accountName);
			if(!string.IsNullOrEmpty(profileVersion)) dict.Add("version",profileVersion);
			if(!string.IsNullOrEmpty(facebookID)) dict.Add ("facebookID",facebookID);
			
			Loom.Download(Server+"/api/profile",dict, result=>{
				RaiseCallback(callback,result);
			});
		});
	}
	
	public static void PushHighscore(string raceId, ObscuredInt highScore, string userData, Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		var options = new Dictionary<string, string> {
			{ "country", DataModel.PlayerInfo.Country},
			{ "highscore", highScore.ToString()},
			{ "hsid", raceId},
			{ "data", userData}
		};
		
		GetToken( uid, token => {
			TokenCallback(uid,token,Server+"/api/highscorePush", callback, options);
		});
	}

	public static void LoadHighscores(Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		
		GetToken(uid, token => {
			TokenCallback(uid,token, Server+"/api/highscore", callback);
		});
	}
	
	public static void Ping(Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		GetToken(uid,token=>{
			TokenCallback(uid,token,Server+"/api/ping",callback);
		});
	}
	
	public static void Assets(Loom.WWWCallback callback)
	{	
		var assetString = Application.platform.ToString();
		
		// Doubled braces are literal braces in string.Format, so an Android player yields
		// {"and":["Android"]}.
		assetString = string.Format("{{\"and\":[\"{0}\"]}}",assetString);
		Debug.Log(assetString);
		var uid = DataModel.PlayerInfo.UID;
		var options = new Dictionary<string,string> {
			{"filter",assetString}
		};
		GetToken( uid, token => {
			TokenCallback( uid,token, Server+"/api/assets" , callback, options);
		});
	}

	public static void Load(Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		
		GetToken(uid, token=>{
			TokenCallback(uid, token,Server+"/api/load", callback);
		});
	}
	
	public static void LoadFBHighscores(List<string>users, Loom.WWWCallback callback)
	{
		var uid = DataModel.PlayerInfo.UID;
		// Joins ids into a bracketed comma list without quoting: users a and b give [a,b]. The
		// trailing comma is removed only if something was appended, so an empty list gives [].
		var sb = new StringBuilder("[");
		foreach(var user in users) {
			sb.Append(user+",");
		}
		if(users.Count > 0) sb.Remove(sb.Length-1,1);
		sb.Append(']');
		
		var options = new Dictionary<string,string> {{"ids",sb.ToString()}};
		GetToken(uid, token=> {
			TokenCallback(uid,token,Server+"/api/highscoreFacebook",callback,options);
		});
	}

	/// <summary>
	/// Shared tail of the token-based calls. An option key equal to _token, _signature or uid would
	/// make Add throw, because those keys are already present.
	/// </summary>
	static void TokenCallback(string uid, string token, string url, Loom.WWWCallback callback, Dictionary<string,string> options = null)
	{
		if(string.IsNullOrEmpty(token)) {
			RaiseCallback(callback, new Result<string>(null,"connection error"));
			return;
		}
		
		var dict = PrepareDictionary(token, uid);	
		
		if(options!=null) {
			foreach(var option in options)
				dict.Add(option.Key,option.Value);
		}
		
		Loom.Download(url,dict, result=>{
			RaiseCallback(callback,result);
		});
	}

	/// <summary>
	/// With uid left null the uid field is omitted; every caller in this class passes one.
	/// </summary>
	static Dictionary<string,string> PrepareDictionary(string token, string uid=null)
	{
		var returnDict = new Dictionary<string,string> {
			{ "_token", token},
			{ "_signature", GetSignature(token)}
		};
		
		if(uid!=null) returnDict.Add("uid",uid);
		
		return returnDict;
	}

	static void GetToken(string uid, Action<string> callback)
	{
		GetTokenHelper(uid, result=>{
			string token = null;
			if(!result.HasError) {
				// A failed request, non-object JSON or a missing 'token' key all yield a null
				// token, which callers report as a connection error.
				var dict = Json.Deserialize(result.value) as Dictionary<string,object>;
				if(dict != null && dict.ContainsKey("token"))
					token = (string)dict["token"];
			}
			callback(token);
		});
	}
	
	public static void RaiseCallback (Loom.WWWCallback callback, Result<string> result)
	{
		if(callback!=null)
			callback(result);
	}

	static void GetTokenHelper(string uid, Loom.WWWCallback callback)
	{
		Dictionary<string,string> dict = new Dictionary<string, string> { {"uid", uid} };
		
		Loom.Download(Server+"/api/token", dict, callback);
	}
	
	private static string GetSignature(string token)
	{
		// The signature is the MD5Hash of the token joined by a colon to a fixed suffix, so it
		// changes with every token.
		return (token+":"+"SIGNATURE_SALT_PLACEHOLDER").MD5Hash();
	}
}
