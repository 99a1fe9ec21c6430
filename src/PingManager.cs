/*
 * Calls the server's ping on start and applies each returned update through the promo code
 * manager. If any rewards are then queued, it shows the reward window.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public class PingManager : MonoBehaviour
{
void Start()
{
    Ping();
}

public void Ping()
{
    GameServerClient.Ping(result =>
    {
        if (result.HasError)
        {
            return;
        }

        Parse(result.value);
    });
}

void Parse(string text)
{
    try
    {
        var updates = Json.Deserialize(text) as Dictionary<string, object>;

        var updatesList = updates["updates"] as List<object>;

        foreach (var update in updatesList)
        {
            // Each update is a two-item list: an action name and a JSON string holding its
            // arguments.
            var pair = update as List<object>;
            var arguments = Json.Deserialize(pair[1] as string) as Dictionary<string, object>;

            PromocodeManager.ApplyAction(pair[0].ToString(), arguments);
        }
    }
    catch (Exception e)
    {
        Debug.LogWarning(e.StackTrace);
    }
    finally
    {
        if (PromocodeManager.rewards.Count > 0)
        {
            ME.Windows.Show(ME.Windows.WindowType.RewardWindow);
        }
    }
}
}
