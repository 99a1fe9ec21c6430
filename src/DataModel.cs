using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// The save-game root. Made by the Loading scene and kept across scenes, it loads the player and its
/// saveable components (inventory, fuel, achievements) from Constants.Prefs.SAVE, saves them back on
/// every change and hands them out.
/// </summary>
public class DataModel : MonoBehaviour
{
	public RaceNumbersManager raceNumbers = new RaceNumbersManager();

	List<SaveableMonobehaviour> saveables = new List<SaveableMonobehaviour>();

	public static DataModel Instance { get; private set; }
	public static bool IsInitialized { get; private set; }
	public static bool isRegistering { get; set; }
	public static bool oldUserOnServer { get; set; }
	public static PlayerInfo PlayerInfo { get; private set; }
	public static Inventory Inventory { get; private set; }
	public static IF2PTimeManager FuelManager { get; private set; }
	public static RaceManager RaceManager { get; private set; }
	public static PersonalizationManager PersonalizationManager { get; private set; }
	public static PushNotification pushNotification { get; private set; }
	public static Multiplayer Multiplayer { get; private set; }

	public static RaceNumbersManager RaceNumbers
	{
		get { return Instance.raceNumbers; }
	}

	/// <summary>
	/// The Loading scene comes back before every race: the first DataModel stays, the later ones
	/// are switched off and removed.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		Instance = this;
		IsInitialized = false;
		DontDestroyOnLoad(gameObject);

		RaceManager = new RaceManager();
		pushNotification = new PushNotification();
		Multiplayer = new Multiplayer();
		PlayerInfo = new PlayerInfo();
		var data = LoadSection(typeof(PlayerInfo).Name);
		if (data != null)
		{
			PlayerInfo.Load(data);
		}
		PersonalizationManager = new PersonalizationManager(PlayerInfo);

		Inventory = Saveable<Inventory>();
		FuelManager = Saveable<F2PTimeManager>();
		Saveable<UserActionsManager>();
		if (Inventory.boughtCars.Count == 0)
		{
			Inventory.ResetInventory();
		}

		IsInitialized = true;
		SaveLocal();
	}

	void Start()
	{
		CountryUtils.GetCountryInformation(OnCountry);
	}

	void OnDestroy()
	{
		if (Instance != this) return;
		Instance = null;
		IsInitialized = false;
	}

	T Saveable<T>() where T : SaveableMonobehaviour
	{
		var component = GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		component.LoadFromLocal();
		saveables.Add(component);
		return component;
	}

	void OnCountry(Country country)
	{
		if (country.IsValid)
		{
			PlayerInfo.Country = country.countryCode;
		}
		if (!PlayerInfo.IsProfileSent)
		{
			GameServerClient.SendProfile();
		}
	}

	static string SaveData()
	{
		var data = new Dictionary<string, object> { { typeof(PlayerInfo).Name, PlayerInfo.Save() } };
		foreach (var saveable in Instance.saveables)
		{
			data[saveable.GetType().Name] = saveable.Save();
		}
		return Json.Serialize(data);
	}

	public static void SaveLocal()
	{
		if (!IsInitialized) return;
		PlayerPrefs.SetString(Constants.Prefs.SAVE, SaveData());
		PlayerPrefs.Save();
	}

	public static Dictionary<string, object> LoadSection(string name)
	{
		var data = Json.Deserialize(PlayerPrefs.GetString(Constants.Prefs.SAVE, "{}")) as Dictionary<string, object>;
		return data != null && data.ContainsKey(name) ? data[name] as Dictionary<string, object> : null;
	}

	/// <summary>
	/// Registers the player once, then sends the whole save to the game server.
	/// </summary>
	public static void SyncWithCloud()
	{
		GameServerClient.Save(SaveData());
	}
}
