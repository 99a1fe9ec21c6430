/*
 * Builds a small JSON user profile from a player's name and gold plus the number of cars in the
 * global inventory. A null player is replaced by a new PlayerInfo, so the profile can still be
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PersonalizationManager
{
    private readonly PlayerInfo playerInfo;

    public PersonalizationManager(PlayerInfo playerInfo)
    {
        if (playerInfo == null)
        {
            playerInfo = new PlayerInfo();
        }
        this.playerInfo = playerInfo;
    }

    public string UserInformation
    {
        get
        {
            return Facebook.MiniJSON.Json.Serialize(UserDictionary);
        }
    }

    public Dictionary<string, object> UserDictionary
    {
        get
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("userName", playerInfo.PlayerName);
            dictionary.Add("cash", playerInfo.Gold);
            // The car count comes from DataModel.Inventory, not from the PlayerInfo given to the
            // constructor.
            dictionary.Add("cars", DataModel.Inventory.boughtCars.Count);
            return dictionary;
        }
    }
}
