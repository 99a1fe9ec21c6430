/*
 * Wraps HTTPClient so that every server operation except Load first makes sure the player is
 * registered, then turns the JSON reply into a yes or no result. Registration state is shared
 * through DataModel: PlayerInfo.IsRegistered short-circuits later calls, and isRegistering blocks
 * a second registration while one is pending. Replies are read as JSON objects whose boolean flag
 * ('new_uid' or 'save') decides the result. Any parse failure is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;
		
public class GameServerClient  
{
	public static void Register (Action<bool> callback = null)
	{
		if (DataModel.PlayerInfo.IsRegistered) {
			callback.CallCallback (true);
			return;
		}
		
		// A registration already in flight makes this call fail at once rather than wait, so the
		// caller gets false even though the pending one may still succeed.
		if(DataModel.isRegistering) {
			callback.CallCallback(false);
			return;
		}
		
		RegisterHTTP(callback);
	}

	static void RegisterHTTP(Action<bool> callback = null)
	{
		var playerInfo = DataModel.PlayerInfo;
		
		// Set before the request and cleared on both callback paths (the error branch and
		// finally), so a failed response does not leave registration blocked.
		DataModel.isRegistering = true;
		
		HTTPClient.Register(playerInfo.UID,(result)=>{
			if(result.HasError) {
				DataModel.isRegistering = false;
				callback.CallCallback(false);
				return;
			}
			
			var isSucceed = false;
			try {
				var dict = Json.Deserialize(result.value) as Dictionary<string,object>;
				// A 'new_uid' of true means the server just created this UID, so oldUserOnServer
				// is its negation. A non-object reply or missing key throws and is caught below,
				// leaving IsRegistered unchanged.
				DataModel.oldUserOnServer = !Convert.ToBoolean(dict["new_uid"]);
				playerInfo.IsRegistered = true;
				isSucceed = true;
			}
			catch(Exception e) {
				Debug.LogWarning(e.Message);
			}
			finally {
				DataModel.isRegistering = false;
				// Runs after success and after a caught exception, so the callback fires exactly
				// once per parsed response.
				callback.CallCallback(isSucceed);
			}
		});
		
	}
	
	public static void Save(string payload, Action<bool> callback = null)
	{
		Register(result=>{
			if(!result) {
				callback.CallCallback(false);
				return;
			}
			
			HTTPClient.Save(payload, saveResult=>{
				if(saveResult.HasError) {
					callback.CallCallback(false);
					return;
				}
				
				var isSucceed = false;
				try {
					var dict = Json.Deserialize(saveResult.value) as Dictionary<string,object>;
					// Convert.ToBoolean accepts a JSON bool or a string such as "true"; anything
					// else throws and leaves isSucceed false.
					isSucceed = Convert.ToBoolean(dict["save"]);
				}
				catch(Exception e) {
					Debug.LogWarning(e.Message);
				}
				finally {
					callback.CallCallback(isSucceed);
				}
			});
		});
	}

	/// <summary>
	/// Unlike the other calls, Load skips registration and hands the raw reply straight to the
	/// caller.
	/// </summary>
	public static void Load(Loom.WWWCallback callback = null)
	{	
		HTTPClient.Load(callback);
	}

	public static void SendProfile(Action<bool> callback = null)
	{
		Register(result=>{
			if(!result) {
				callback.CallCallback(false);
				return;
			}
			
			var playerInfo = DataModel.PlayerInfo;
			var country = playerInfo.Country;
			var pushToken = playerInfo.PushToken;
			var name = playerInfo.PlayerName;
			var profileVersion = BundleUtilities.BundleVersion;
			var facebookID = "fbId";
			
			HTTPClient.SendProfile(country,pushToken,name,profileVersion,facebookID, sendResult=>{
				if(sendResult.HasError) {
					callback.CallCallback(false);
					return;
				}
				
				var isSucceed = false;
				try {
					var dict = Json.Deserialize(sendResult.value) as Dictionary<string,object>;
					isSucceed = Convert.ToBoolean(dict["save"]);
										
					// Takes the server's flag, so a 'save' of false clears IsProfileSent; a parse
					// exception skips this line and leaves the flag as it was.
					playerInfo.IsProfileSent = isSucceed;
				}
				catch(Exception e) {
					Debug.LogWarning(e.Message);
				}
				finally {	
					callback.CallCallback(isSucceed);
				}
				
			});
		});
	}
	
	public static void PushHighscore(string raceId, ObscuredInt highScore, string data, Action<bool> callback)
	{
		Register(result=>{
			if(!result) {
				callback.CallCallback(false);
				return;
			}
			
			HTTPClient.PushHighscore(raceId,highScore, data, pushResult =>{
				if(pushResult.HasError) {
					callback.CallCallback(false);
					return;
				}
				
				var isSucceed = false;
				try {
					var dict = Json.Deserialize(pushResult.value) as Dictionary<string,object>;
					isSucceed = Convert.ToBoolean(dict["save"]);
				}
				catch(Exception e) {
					Debug.LogWarning(e.Message);
				}
				finally {
					callback.CallCallback(isSucceed);
				}
			});
		});
	}

	public static void LoadHighscores(Loom.WWWCallback callback)
	{
		Register(result=>{
			if(!result) {
				// With registration failed, raw-reply callers get an error Result with a null
				// value instead of a server reply.
				CallError(callback);
				return;
			}
			
			HTTPClient.LoadHighscores(callback);
		});
	}
	
	public static void Ping(Loom.WWWCallback callback)
	{
		Register( result=>{
			if(!result) {
				CallError(callback);
				return;
			}
			HTTPClient.Ping(callback);
		});
	}
	
	public static void Assets(Loom.WWWCallback callback)
	{	
		Register( result=>{
			if(!result) {
				CallError(callback);
				return;
			}
			HTTPClient.Assets(callback);
		});
	}

	public static void CallError(Loom.WWWCallback callback, string error = null)
	{
		if(callback!=null)
			callback(new Result<string>(null,error));
	}
}
