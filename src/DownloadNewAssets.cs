/*
 * Asks the game server for a list of asset paths and keeps those whose full URL has no PlayerPrefs
 * key. It then shows either a download window or a no-updates window. Download later hands each
 * collected URL to the garage manager and closes the loading indicator when the last completion
 * callback arrives. The static list and counter are shared between the check and the download.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Parse;
using UnityEngine;

public class DownloadNewAssets : MonoBehaviour
{
public static List<string> assetsList = new List<string>();

static int count = 0;

void OnClick()
{
    CheckNewAssets();
}

public static void Download()
{
    GUIWaiter.Instance.ShowLoading();

    count = 0;
    // The count is taken before the loop because the list is cleared right after the downloads
    // start; callbacks compare against this snapshot.
    int assetsCount = assetsList.Count;

    foreach (var item in assetsList)
    {
        GarageManager.Instance.DownloadAndAddNewItem(item, () =>
        {
            if (++count == assetsCount)
            {
                GUIWaiter.Instance.CloseLoading();
            }
        });
    }
    // Cleared as soon as every download is started; completion is tracked only through the
    // counter.
    assetsList.Clear();
}

void CheckNewAssets()
{
    GUIWaiter.Instance.ShowLoading();
    assetsList = new List<string>();

    GameServerClient.Assets(result =>
    {
        GUIWaiter.Instance.CloseLoading();
        if (result.HasError)
        {
            ME.Windows.Show(ME.Windows.WindowType.OkWindow);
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

        var updatesList = updates["update"] as List<object>;
        foreach (var update in updatesList)
        {
            var url = HTTPClient.Server + update;
            // A PlayerPrefs key stored under the full URL marks the asset as already present, so
            // it is skipped.
            if (PlayerPrefs.HasKey(url))
            {
                continue;
            }
            assetsList.Add(url);
        }

        if (assetsList.Count > 0)
        {
            ME.Windows.Show(ME.Windows.WindowType.DownloadAssets);
        }
        else
        {
            ME.Windows.Show(ME.Windows.WindowType.NoUpdatesAreAvailable);
        }
    }
    catch (Exception e)
    {
        // Any malformed response lands here and shows the generic OK window, for example JSON that
        // is not an object, a missing "update" key or a non-list value.
        LBLog.LogWarning(e);
        ME.Windows.Show(ME.Windows.WindowType.OkWindow);
    }
}
}
