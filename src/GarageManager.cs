using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The garage catalogue: the ids of every buyable item, whose views are loaded through
/// AssetsLoader from Garage/&lt;type&gt;/&lt;id&gt; or from the bundle recorded under the id. Kept across
/// scenes; items downloaded later are remembered under Constants.Prefs.ASSETS_FILE.
/// </summary>
public class GarageManager : MonoBehaviour
{
	public static GarageManager Instance { get; private set; }

	public List<string> buyableItems = new List<string> ();

	void Awake ()
	{
		if (Instance != null) {
			Destroy (this);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
		foreach (var id in DownloadedIds ()) {
			AddItem (id);
		}
	}

	public static BuyableItemType GetItemType (string id)
	{
		return (BuyableItemType)Enum.Parse (typeof(BuyableItemType), AssetsLoader.GetItemDirectory (id));
	}

	public void GetItem (string id, Action<BuyableItemView> callback)
	{
		if (id == null) {
			callback (null);
			return;
		}
		AssetsLoader.Load (id, callback);
	}

	public void GetCar (string id, Action<CarBuyableItemView> callback)
	{
		AssetsLoader.Load (id, callback);
	}

	/// <summary>The items of the type that fit the car, in catalogue order, once all of them are loaded.</summary>
	public void GetItems (CarBuyableItem car, BuyableItemType type, Action<List<BuyableItemView>> callback)
	{
		var ids = buyableItems.Where (id => AssetsLoader.GetItemDirectory (id) == type.ToString ()).ToList ();
		var views = new BuyableItemView[ids.Count];
		int loaded = 0;
		if (ids.Count == 0) {
			callback (new List<BuyableItemView> ());
			return;
		}
		for (int i = 0; i < ids.Count; i++) {
			int index = i;
			GetItem (ids [i], view => {
				views [index] = view;
				if (++loaded == ids.Count) {
					callback (views.Where (v => v != null && v.BuyableItem.CanBeUsed (car.id)).ToList ());
				}
			});
		}
	}

	/// <summary>
	/// Downloads the bundle at the url and records it: under the item id for AssetsLoader, under the
	/// url so it is not offered again. The callback runs whether or not the download worked.
	/// </summary>
	public void DownloadAndAddNewItem (string url, Action callback)
	{
		AssetBundleManager.Load (url, bundle => {
			if (bundle != null) {
				string id = AssetsLoader.GetIdFromUrl (url);
				PlayerPrefs.SetString (id, url);
				PlayerPrefs.SetString (url, id);
				if (!DownloadedIds ().Contains (id)) {
					PlayerPrefs.SetString (Constants.Prefs.ASSETS_FILE, string.Join (",", DownloadedIds ().Concat (new[] { id }).ToArray ()));
				}
				AddItem (id);
			}
			callback.CallCallback ();
		});
	}

	void AddItem (string id)
	{
		if (!buyableItems.Contains (id)) {
			buyableItems.Add (id);
		}
	}

	static string[] DownloadedIds ()
	{
		return PlayerPrefs.GetString (Constants.Prefs.ASSETS_FILE).Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
