/*
 * Implements Unity's local social user with fixed answers: it always reports itself authenticated
 * and not underage, and its two load methods report success at once without any request.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EditorLocalUser : IUserProfile, ILocalUser 
{
	public string userName {
		get {
			return SystemInfo.deviceName;
		}
	}
	
	/// <summary>
	/// The id is the same player UID that the server calls send, so both sides refer to one
	/// identity.
	/// </summary>
	public string id {
		get {
			return DataModel.PlayerInfo.UID;
		}
	}
	
	public bool isFriend { get; private set; }
	
	public UserState state { get; private set; }
	
	public Texture2D image { get; private set; }
	
	public void Authenticate (Action<bool> callback)
	{
		if (callback!=null)
			callback(true);
	}
	
	public void LoadFriends(Action<bool> callback)
	{
		if (callback!=null)
			callback(true);
	}
	
	public IUserProfile[] friends { get; private set; }
	
	public bool authenticated {
		get {
			return true;
		}
	}
	
	public bool underage {
		get {
			return false;
		}
	}
}
