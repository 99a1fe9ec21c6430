/*
 * Downloads asset bundles through a hidden host object that persists across scenes, and caches
 * each loaded bundle by its URL in a static dictionary. Load starts the download coroutine on that
 * host. The coroutine answers from the cache when it can; otherwise it fetches from Unity's cache
 * or the network and stores the result. Unload releases a cached bundle and drops its entry, so
 * the next Load fetches it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    public AssetBundleManager()
    {
    }

    private static AssetBundleManager instance;
    /// <summary>
    /// Creates the host on first access and keeps it across scene loads, so a scene change does not
    /// stop coroutines running on it.
    /// </summary>
    private static AssetBundleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("AssetBundleManager")
                    .AddComponent<AssetBundleManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
    protected virtual void OnDestroy() {
        // Clearing the reference makes the next Instance access build a new host instead of
        // returning the destroyed one.
        instance = null;
    }

    private static readonly Dictionary<string, AssetBundle> assetBundles 
        = new Dictionary<string, AssetBundle>();

    public static void Load(string url, Action<AssetBundle> callback, int version = 1)
    {
        Instance.StartCoroutine(DownloadAssetBundle(url, callback, version));
    }

    public static IEnumerator DownloadAssetBundle(string url, Action<AssetBundle> callback, int version = 1)
    {
        // A cached URL is answered without downloading again, whatever version is passed.
        if (assetBundles.ContainsKey(url))
        {
            callback.CallCallback(assetBundles[url]);
            yield break;
        }

        using (var www = WWW.LoadFromCacheOrDownload(url, version))
        {
			yield return www;

			// On failure the callback gets null and nothing is cached, so a later call for the
			// same URL tries again.
			if (www.error != null || www.assetBundle == null)
            {
				callback.CallCallback(null);
                yield break;
            }

			assetBundles[url] = www.assetBundle;
			
			callback.CallCallback(www.assetBundle);
        }
    }

    public static void Unload(string url, bool allObjects = true)
    {
        if (assetBundles.ContainsKey(url))
        {
            AssetBundle target = assetBundles[url];
            if(target != null)
            {
                target.Unload(allObjects);
            }
            assetBundles.Remove(url);
        }
    }
}
