/*
 * Resolves garage assets by a type-based path, first from Unity's built-in Resources and then, if
 * that fails, from an asset bundle. The bundle's file name is read from PlayerPrefs under the item
 * id. The public Load and LoadObj entry points build a path "Garage/<type directory>/<fileName>".
 * LoadComponent and LoadObject try Resources.Load at that path and otherwise hand off to the
 * bundle loaders. Every path ends by passing the found asset, or null, to the caller's callback.
 * Load fetches a component from a loaded GameObject, while LoadObj returns the asset cast directly
 * to T.
 */
using UnityEngine;
using System;
using System.Linq;

public class AssetsLoader
{
	/// <summary>
	/// Frees Resources assets nothing references, then forces a managed garbage collection.
	/// </summary>
	public static void Unload ()
	{
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

	public static void Load<T> (string id, Action<T> callback) where T : Component
	{
		// The id also serves as the file name, and it becomes the bundle asset name if the
		// Resources lookup fails.
		Load (id, id, callback);
	}

	public static void Load<T> (string id, string fileName, Action<T> callback) where T : Component
	{
		string 	resourcePath = GetFileName (fileName, GetItemDirectory (id));
		// fileName is passed as bundleName, so the bundle fallback looks up an asset with the same
		// name as the Resources file.
		LoadComponent (id, resourcePath, callback, fileName);
	}

	public static void LoadObj<T> (string id, string fileName, Action<T> callback) where T : UnityEngine.Object
	{
		string 	resourcePath = GetFileName (fileName, GetItemDirectory (id));
		LoadObject (id, resourcePath, callback, fileName);
	}

	static void LoadComponent<T> (string id, string fileName, Action<T> callback, string bundleName = null) where T : Component
	{
		T 	fromResource = LoadFromResource<T> (fileName);
		if (fromResource == null) {
			// An empty bundleName falls back to the id as the asset name inside the bundle.
			LoadFromFile (id, String.IsNullOrEmpty (bundleName) ? id : bundleName, callback);
		} else {
			callback.CallCallback (fromResource);
		}
	}

	static void LoadObject<T> (string id, string fileName, Action<T> callback, string bundleName = null) where T : UnityEngine.Object
	{
		T 	fromResource = LoadFromResource<T> (fileName);
		if (fromResource == null) {
			LoadObjFromFile (id, String.IsNullOrEmpty (bundleName) ? id : bundleName, callback);
		} else {
			callback.CallCallback (fromResource);
		}
	}

	public static T LoadFromResource<T> (string fileName) where T : UnityEngine.Object
	{
		return Resources.Load<T> (fileName);
	}

	static void LoadObjFromFile<T> (string id, string bundleName, Action<T> callback) where T : UnityEngine.Object
	{
		// The bundle file for this id comes from PlayerPrefs; with no stored entry the callback
		// gets null at once and no bundle load starts.
		string fileName = PlayerPrefs.GetString (id);
		if (String.IsNullOrEmpty (fileName)) {
			callback.CallCallback<T> (null);
			return;
		}

		AssetBundleManager.Load (fileName, (bundle) => {
			// A null bundle, or an asset that is not a T, yields null for the callback.
			T 	bundledResource = bundle == null ? null : bundle.Load (bundleName) as T;
		
			callback.CallCallback (bundledResource);
		});
	}

	static void LoadFromFile<T> (string id, string bundleName, Action<T> callback) where T : Component
	{
		string fileName = PlayerPrefs.GetString (id);
		if (String.IsNullOrEmpty (fileName)) {
			callback.CallCallback<T> (null);
			return;
		}

		AssetBundleManager.Load (fileName, (bundle) => {
			// The asset is loaded as a GameObject and then asked for its T component, so a missing
			// object or component both end as null.
			GameObject 	bundledResource = bundle == null ? null : bundle.Load (bundleName) as GameObject;			
		
			callback.CallCallback (bundledResource == null ? null : bundledResource.GetComponent<T> ());
		});
	}

	public static string GetIdFromUrl (string url)
	{
		// Takes the text between the first underscore and the next dot, e.g.
		// "cache_Engine1.bundle" gives "Engine1".
		string cachedVersionFileName = url.Substring (url.IndexOf ("_", StringComparison.Ordinal) + 1);
		return cachedVersionFileName.Substring (0, cachedVersionFileName.IndexOf ('.'));
	}

	public static string GetFileName (string id, string directory)
	{
		// A null directory concatenates as empty, giving "Garage//<id>".
		return "Garage/"  + directory + "/" + id;
	}
	
	public static string GetItemDirectory (string id)
	{
		// Returns the first BuyableItemType name, in enum declaration order, that the id starts
		// with, e.g. "CarPolice" gives "Car"; it returns null when no name matches.
		string[] enumNames = Enum.GetNames (typeof(BuyableItemType));
		return enumNames.FirstOrDefault (id.StartsWith);
	}
}
