// The game's data as its scenes and prefabs hold it (no editor here): garage items under Garage/<type>/<id>, levels, story missions, race numbers, mission tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Kit;
using MT = Constants.MissionType;

public static class Catalogue
{
	/// <summary>
	/// Every garage item id, in the order View registers it. Register empties it first, and the
	/// Loading scene copies it into GarageManager.buyableItems.
	/// </summary>
	public static readonly List<string> Ids = new List<string>();
	/// <summary>
	/// The six upgrade types. An index into this array pairs with the same index in the steps array
	/// in Register.
	/// </summary>
	static readonly BuyableItemType[] ups = { BuyableItemType.Health, BuyableItemType.Engine, BuyableItemType.Turbo, BuyableItemType.Transmission, BuyableItemType.Brakes, BuyableItemType.Nitro };

	/// <summary>
	/// Turns alternating key/value arguments into a dictionary, casting each even entry to string.
	/// A repeated key keeps its last value. An odd count throws IndexOutOfRangeException when
	/// reading kv[i + 1].
	/// </summary>
	static Dictionary<string, object> D(params object[] kv) { var d = new Dictionary<string, object>(); for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1]; return d; }
	/// <summary>
	/// Creates T even when its parameterless constructor is not public, then passes the key/value
	/// pairs to SerializableClass.LoadFields to fill it.
	/// </summary>
	static T New<T>(params object[] kv) { var o = (T)Activator.CreateInstance(typeof(T), true); SerializableClass.LoadFields(o, D(kv)); return o; }
	/// <summary>
	/// Every price in the catalogue has this shape: a dictionary holding "gold" and "premiumGold".
	/// </summary>
	static Dictionary<string, object> P(int gold, int premium) => D("gold", gold, "premiumGold", premium);
	static List<object> L(params object[] items) => items.ToList();

	// The view prefab of an item, registered where AssetsLoader looks for it.
	static BuyableItem View<V>(BuyableItem item, string label) where V : BuyableItemView
	{
		// The prefab is named after the item id, and the view gets the item's art and label.
		var v = Host.NewPrefab(item.id).AddComponent<V>();
		v.icon = Art(item.id);
		v.label = label;
		// Finds the first non-public instance field of V that can hold this item and stores the
		// item there. If V has no such field, First throws.
		typeof(V).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.FieldType.IsInstanceOfType(item)).SetValue(v, item);
		// Registers the prefab under the file name that AssetsLoader builds from the id and its
		// item directory, so AssetsLoader can load it later.
		Host.RegisterPrefab(AssetsLoader.GetFileName(item.id, AssetsLoader.GetItemDirectory(item.id)), v.gameObject);
		Ids.Add(item.id);
		return item;
	}

	/// <summary>
	/// Base keys come first, then the extra ones. Because D keeps the last value for a key, an
	/// extra "universal", false overrides the default true, as VynilFlames does.
	/// </summary>
	static T Part<T>(string id, int gold, int premium, params object[] more) where T : BuyableItem =>
		New<T>(new object[] { "id", id, "price", P(gold, premium), "universal", true }.Concat(more).ToArray());

	static void Car(string id, string label, int rank, int gold, int premium, int level, float speed, float acc, float health, float nitro, string color, string disk)
	{
		// One slot per SLOTS_COUNT. Index 1 holds the paint id, index 3 the disk id, and every
		// other slot is null.
		var slots = Enumerable.Range(0, Constants.Default.SLOTS_COUNT).Select(i => i == 1 ? D("id", color) : i == 3 ? D("id", disk) : null).ToList<object>();
		// Stats are derived from rank. For rank 3 this gives transmission 3 + 6 = 9, brakes 0.2 +
		// 0.6 = 0.8 and itemBonus 1 + 0.3 = 1.3. prefabName matches the model registered at the
		// end of this method, and the starting paint and disk are marked as bought.
		View<CarBuyableItemView>(New<CarBuyableItem>("id", id, "rank", rank, "price", P(gold, premium), "minLevel", level, "maxSpeed", speed, "acceleration", acc, "transmission", 3 + 2 * rank, "brakes", 0.2f + 0.2f * rank,
			"baseCarHealth", health, "baseCarNitro", nitro, "itemBonus", 1 + rank / 10f, "prefabName", id + "Model", "slots", slots,
			"boughtItemIds", L(D("id", color), D("id", disk)), "buyableItemIds", L()), label);
		// The driving model that prefabName points to. It carries a body material, four disk
		// transforms and four wheel colliders.
		var model = Host.NewPrefab(id + "Model");
		Add<CarResources>(model, r =>
		{
			r.bodyMaterial = Mat(id + "Body", ("_Color", Color.white), ("_SpecPower", 1f), ("_VinylTex", null));
			r.frontDisks = new[] { Go("FrontLeft", model).transform, Go("FrontRight", model).transform };
			r.rearDisks = new[] { Go("RearLeft", model).transform, Go("RearRight", model).transform };
		});
		// Each side gets its front and rear wheel, for example WheelFL and WheelRL on the left.
		Add<CarControl>(model, c => { c.leftWheels = new[] { Wheel(model, "WheelFL"), Wheel(model, "WheelRL") }; c.rightWheels = new[] { Wheel(model, "WheelFR"), Wheel(model, "WheelRR") }; });
		model.AddComponent<DisksSizeParams>();
		// Registered in the "Car" directory under the id + "Model" name that the item's prefabName
		// holds.
		Host.RegisterPrefab(AssetsLoader.GetFileName(id + "Model", "Car"), model);
	}

	static WheelCollider Wheel(GameObject car, string name) => Go(name, car).AddComponent<WheelCollider>();

	// Every garage item: cars, paints, vinyls, disks, boosters and each car's six upgrades (level 0 is stock).
	public static void Register()
	{
		// Ids starts empty on each call, so it lists only what this call registers.
		Ids.Clear();
		// The default car costs nothing and is available from level 1.
		Car(Constants.Default.CAR, "Astar", 1, 0, 0, 1, 80, 9, 100, 5, "ColorRed", "DiskStock");
		Car("CarBolt", "Bolt", 2, 3000, 30, 2, 95, 11, 110, 6, "ColorBlue", "DiskStock");
		Car("CarFury", "Fury", 3, 9000, 90, 5, 120, 13, 120, 8, "ColorRed", "DiskSport");
		// The police car has no gold price, only 50 premium.
		Car("CarPolice", "Police", 3, 0, 50, 1, 110, 12, 130, 8, "ColorBlue", "DiskSport");
		// Gold paint is premium-only (10) and has a 60-second delivery delay that 2 premium can
		// skip.
		foreach (var (id, label, gold, premium, delay, color) in new[] { ("ColorRed", "Red", 0, 0, 0, Color.red), ("ColorBlue", "Blue", 300, 3, 0, Color.blue), ("ColorGold", "Gold", 0, 10, 60, Color.yellow) })
		{
			var item = Part<ColorBuyableItem>(id, gold, premium, "delaySeconds", delay, "delayCost", P(0, 2));
			item.mat = Mat(id, ("_Color", color), ("_SpecPower", 2f), ("_Metall_pow", 0.5f));
			View<ColorBuyableItemView>(item, label);
		}
		View<VynilBuyableItemView>(Part<VynilBuyableItem>("VynilFlames", 500, 5, "textureName", "FlamesTexture", "universal", false, "carIds", L(Constants.Default.CAR)), "Flames");
		View<VynilBuyableItemView>(Part<VynilBuyableItem>("VynilStripes", 800, 8, "textureName", "StripesTexture", "minLevel", 3), "Stripes");
		// Registers each vinyl texture in the "Vynil" directory under the name that the items'
		// textureName refers to.
		foreach (var tex in new[] { "FlamesTexture", "StripesTexture" }) Host.RegisterPrefab(AssetsLoader.GetFileName(tex, "Vynil"), Art(tex));
		foreach (var (id, label, gold, delay) in new[] { ("DiskStock", "Stock", 0, 0), ("DiskSport", "Sport", 400, 30) })
		{
			// The premium price is gold / 100 using integer division: Sport 400 becomes 4, and
			// Stock stays at 0.
			var item = Part<DiskBuyableItem>(id, gold, gold / 100, "delaySeconds", delay, "delayCost", P(0, 1));
			item.disk = Host.NewPrefab(id + "Model").transform;
			View<DiskBuyableItemView>(item, label);
		}
		View<UpgradeBuyableItemView>(Part<UpgradeBuyableItem>("UpgradeGold", 0, 15, "booster", BoosterType.Money, "localizationKey", "ExtraGoldKey"), "Double gold");
		View<UpgradeBuyableItemView>(Part<UpgradeBuyableItem>("UpgradePoints", 0, 15, "booster", BoosterType.Scores, "localizationKey", "ExtraPointsKey"), "Double points");
		// Per-level deltas for each upgrade type in ups order: Health 10, Engine 5, Turbo 1,
		// Transmission 1, Brakes 0.1 and Nitro 1.
		float[] steps = { 10, 5, 1, 1, 0.1f, 1 };
		// Upgrades exist only for the default car and CarBolt. Each id is the type name followed
		// by the car id, for example "Engine" + "CarBolt". Level 0 has delta 0, and level k has
		// delta k times the step, so Health goes 10, 20, 30. Levels 2 and 3 add delivery delays of
		// 30 and 3600 seconds.
		foreach (var car in new[] { Constants.Default.CAR, "CarBolt" })
			for (int i = 0; i < ups.Length; i++)
				View<UpsBuyableItemView>(New<UpsBuyableItem>("id", ups[i] + car, "itemType", ups[i], "carId", car, "itemParams", L(D("delta", 0f),
					D("delta", steps[i], "price", P(250, 3), "itemBonus", 1f), D("delta", 2 * steps[i], "price", P(600, 6), "delaySeconds", 30, "delayCost", P(0, 2)),
					D("delta", 3 * steps[i], "price", P(1500, 15), "delaySeconds", 3600, "delayCost", P(0, 5)))), ups[i].ToString());
	}

	/// <summary>
	/// Eleven levels, 0 to 10. Each level's index is its number and its exp is the cumulative
	/// threshold, for example level 5 at 1000.
	/// </summary>
	public static List<UserLevel> Levels() => new[] { 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200, 4000 }.Select((exp, i) => new UserLevel { level = i, exp = exp }).ToList();

	/// <summary>
	/// The achievement key always equals the goal id.
	/// </summary>
	static UserAction Goal(string id, UserActionCategory category, UserActionCheckerType type, int requirement) =>
		New<UserAction>("id", id, "category", category, "type", type, "requirement", requirement, "achievementKey", id);

	// Achievements kept by UserActionsManager.
	public static List<UserAction> Achievements() => new List<UserAction> { Goal("NearMiss50", UserActionCategory.NearMiss, UserActionCheckerType.Sum, 50),
		Goal("Points5000", UserActionCategory.Points, UserActionCheckerType.SumOneRace, 5000), Goal("Combo10", UserActionCategory.Combo, UserActionCheckerType.OneRaceMax, 10),
		Goal("Lane30", UserActionCategory.OncomingLane, UserActionCheckerType.SumOneRace, 30), Goal("BuyCar", UserActionCategory.BuyCar, UserActionCheckerType.Sum, 1) };

	/// <summary>
	/// Every mission uses the same traffic settings and one difficulty star, and is a star mission.
	/// Cops bring pursuit level 3. The prerequisite always names the engine, with upgradeLevel as
	/// given.
	/// </summary>
	static PickRaceMode Mission(MT type, float km, float time, RaceMap track, int gold, int premium, int level, int rank = 0, int upgradeLevel = 0, bool cops = false, params UserAction[] goals) =>
		New<PickRaceMode>("missionType", type, "kilometers", km, "time", time, "track", track, "starMission", true, "goldForMission", gold, "premiumGoldForMission", premium,
			"trafficSpeed", 50f, "trafficDensity", 40f, "revTrafficSpeed", 40f, "revTrafficDensity", 30f, "copsEnabled", cops, "pursuitLevel", cops ? 3 : 0, "difficultyStars", 1,
			"prerequisite", D("level", level, "carRank", rank, "upgrade", BuyableItemType.Engine, "upgradeLevel", upgradeLevel), "userAction", goals.ToList<object>());

	// The story: a short drive, a time trial from level 2, a drive with cops from level 3 with a tier 2 car and an engine upgrade.
	public static List<PickRaceMode> Missions() => new List<PickRaceMode> { Mission(MT.Distance, 0.5f, 0, RaceMap.CityDay, 500, 5, 1),
		Mission(MT.TimeTrial | MT.Distance, 1, 45, RaceMap.CityNight, 800, 8, 2, 0, 0, false, Goal("MissionNearMiss", UserActionCategory.NearMiss, UserActionCheckerType.SumOneRace, 5)),
		Mission(MT.Distance, 1.5f, 0, RaceMap.DesertDay, 1500, 15, 3, 2, 1, true) };

	// Gold and experience for each tier, difficulty (0 for designer races) and star count.
	public static RaceNumbersManager RaceNumbers() => new RaceNumbersManager { raceNumbers = (from c in Enumerable.Range(0, 3) from d in Enumerable.Range(0, 6) from s in Enumerable.Range(1, 3)
		select new RaceNumber { color = (RaceColor)c, raceChereps = d, raceStar = s, money = 50 * s * (c + 1) + 10 * d, exp = 60 * s * (c + 1) + 10 * d }).ToList() };

	// One row per tier and difficulty 1..5 (index colour * 5 + difficulty - 1), for both mission tables.
	public static List<RaceData> Table(bool timed) => (from c in Enumerable.Range(0, 3) from d in Enumerable.Range(1, 5) let km = 0.4f + 0.2f * d + 0.3f * c
		select new RaceData { color = (RaceColor)c, difficulty = d, distance = km, minDistance = km * 0.8f, maxDistance = km * 1.5f, time = timed ? 60 : 60 + 10 * d,
			nearMiss = 3 * d, bonus = c == 0 ? 0 : d + 1, points = 150 * d * (c + 1), secondsOnLane = 2 * d, trafficDensity = 20 + 10 * d, trafficSpeed = 30 + 5 * d,
			reversedTrafficDensity = 10 + 10 * d, reversedTrafficSpeed = 30 + 5 * d }).ToList();

	/// <summary>
	/// The collection initializer adds into the list that MissionAdditional already holds rather
	/// than assigning a new one, so actions must be non-null after construction. Each goal requires
	/// 1.
	/// </summary>
	public static MissionAdditional Extra() => new MissionAdditional { actions = { Goal("NearMissGoal", UserActionCategory.NearMiss, UserActionCheckerType.SumOneRace, 1),
		Goal("LaneGoal", UserActionCategory.OncomingLane, UserActionCheckerType.SumOneRace, 1), Goal("PointsGoal", UserActionCategory.Points, UserActionCheckerType.SumOneRace, 1),
		Goal("ComboGoal", UserActionCategory.Combo, UserActionCheckerType.OneRaceMax, 1) } };

	// The map texts of each mission type, with and without cops.
	public static MissionDescription[] Descriptions() => (from t in new[] { MT.Distance, MT.TimeTrial, MT.Erasing, MT.FreeRide, MT.TimeTrial | MT.Distance } from cops in new[] { false, true }
		select new MissionDescription { TitleKey = (t == (MT.TimeTrial | MT.Distance) ? MT.TimeTrial : t).ToString(), type = t, copsEnabled = cops, IconTexture = Art(t + "Icon"),
			DescriptionKey = cops ? "PursuitStatKey" : "MissionStatKey" }).ToArray();
}
