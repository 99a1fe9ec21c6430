/*
 * Fetches the Parse server config at startup no more than once per refresh interval and reads
 * typed values, lists and promo codes from the cached current config. The static getters read
 * ParseConfig.CurrentConfig directly. Start compares the last fetch time kept in ObscuredPrefs
 * with the interval before it calls ParseConfig.GetAsync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Parse;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LaikaConfig : MonoBehaviour
{
    const string LAST_UPDATE = "parse_config_last_update";
    const string VK_GROUPS = "cheaters_group";
    const string PROMOCODES = "promocodes";
    static System.Action<Task<ParseConfig>> onConfigFetched;
    TimeSpan configRefreshInterval = TimeSpan.FromHours(12);
    static DateTime lastFetchedDate = DateTime.MinValue;

    public static T Get<T>(string key)
    {
        return ParseConfig.CurrentConfig.Get<T>(key);
    }

    /// <summary>
    /// Turns each element into a string with ToString and returns an empty list when the config
    /// gives null for the key.
    /// </summary>
    public static List<string> GetVKGroups()
    {
        List<string> groups = new List<string>();
        var parseList = ParseConfig.CurrentConfig.Get<IList>(VK_GROUPS);

        if (parseList == null)
            return groups;

        foreach (var group in parseList)
        {
            groups.Add(group.ToString());
        }

        return groups;
    }

    /// <summary>
    /// Returns the list as read, without the null handling that GetVKGroups does.
    /// </summary>
    public static IList GetPromocodes()
    {
        return ParseConfig.CurrentConfig.Get<IList>(PROMOCODES);
    }

    void Start()
    {
        var lastUpdate = ObscuredPrefs.GetString(LAST_UPDATE);
        if (!string.IsNullOrEmpty(lastUpdate))
        {
            // The stored text is written and parsed in the invariant culture, so a change of the
            // device's locale still reads it.
            lastFetchedDate = DateTime.Parse(lastUpdate, CultureInfo.InvariantCulture);
        }

        // With no stored time, lastFetchedDate stays at MinValue, so a fetch runs. A fetch eight
        // hours ago gives 8h < 12h and skips it.
        if (DateTime.Now - lastFetchedDate < configRefreshInterval)
        {
            return;
        }

        ParseConfig.GetAsync().OnMainThread().Then(t =>
        {
            // The time is saved only after a fetch that succeeds, so a failed fetch is tried again
            // on the next Start.
            if (t.IsFaulted || t.IsCanceled) return;

            ObscuredPrefs.SetString(LAST_UPDATE, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        });
    }
}
