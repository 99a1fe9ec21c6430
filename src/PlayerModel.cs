/*
 * Holds one leaderboard entry as display strings, built either from a server highscore item or
 * from the local user's data with a given rank and score. Missing fields fall back to one car,
 * zero cash and a placeholder level.
 */
using System.Collections.Generic;
using System;

public class PlayerModel
{
    public readonly int rank;
    public readonly string highScore;
    public readonly string cash;
    public readonly string level;
    public readonly string carsCount;
    public readonly string uid;

    public PlayerModel(Dictionary<string, object> item)
    {
        this.rank = Convert.ToInt32(item["rank"].ToString());
        this.highScore = item["highscore"].ToString();



        // Without a data section the entry gets no user name, so it can never count as the local
        // player.
        if (!item.ContainsKey("data"))
        {
            carsCount = "1";
            cash = "0";
            level = "-||-";
            return;
        }


        Dictionary<string, object> data = item["data"] as Dictionary<string, object>;

        if (data.ContainsKey("userName"))
        {
            uid = data["userName"].ToString();
        }

        carsCount = data.ContainsKey("cars") ? data["cars"].ToString() : "1";
        cash = data.ContainsKey("cash") ? data["cash"].ToString() : "0";
        level = data.ContainsKey("level") ? data["level"].ToString() : "-||-";
    }
    

    public PlayerModel(Dictionary<string, object> userData, int rank, string highScore)
    {
        // With no user data, rank stays 0 and the score null; only the fallback fields are set.
        if (userData == null)
        {
            carsCount = "1";
            cash = "0";
            level = "-||-";
            return;  
        }

        this.rank = rank;
        this.highScore = highScore;

        if (userData.ContainsKey("userName"))
        {
            uid = userData["userName"] as String;
        }

        if (userData.ContainsKey("userName"))
        {
            uid = userData["userName"].ToString();
        }
        carsCount = userData.ContainsKey("cars") ? userData["cars"].ToString() : "1";
        cash = userData.ContainsKey("cash") ? userData["cash"].ToString() : "0";
        level = userData.ContainsKey("level") ? userData["level"].ToString() : "-||-";
    }

    public bool IsMe
    {
        get
        {
            // An entry with no name never matches, even if the local UID is empty too.
            return !string.IsNullOrEmpty(uid) && uid == DataModel.PlayerInfo.UID;
        }
    }
   
}
