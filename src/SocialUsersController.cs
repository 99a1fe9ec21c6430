/*
 * Collects user ids from parsed data entries and asks the Unity social platform to load those
 * profiles, storing the returned list when the asynchronous callback arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialUsersController
{
    List<IUserProfile> userProfiles = new List<IUserProfile>();

    public void LoadUsers(IEnumerable<object> data)
    {
        var ids = new List<string>();
        foreach (object entry in data)
        {
            var id = GetId(entry as Dictionary<string, object>);
            if(!string.IsNullOrEmpty(id))
                ids.Add(id);
        }
        Social.LoadUsers(ids.ToArray(), OnUsersLoaded);
    }

    void OnUsersLoaded(IEnumerable<IUserProfile> profiles)
    {
        userProfiles = profiles.ToList();
        Debug.Log(userProfiles.Count);
    }

    string GetId(Dictionary<string, object> data)
    {
        // Each entry must be a dictionary holding a "profile" dictionary, or this lookup throws; a
        // profile without "key" yields null and is skipped.
        var profile = data["profile"] as Dictionary<string, object>;
        return profile.ContainsKey("key") ? profile["key"].ToString() : null;
    }
}
