/*
 * Exercises the game's helper code on top of the UnityEngine classes under stubs: static and
 * dynamic mesh batching, the asset loaders with AssetBundleManager, Loom's thread and download
 * helpers, and small string, Facebook, listener, collider, constant and best-stats helpers. Most
 * tests begin with World.Fresh() and build their scene with the private helpers, which make
 * meshes, materials, parts and bundle files on the test server. Downloads and work queued for the
 * main thread only show their results once Frames has stepped the host, so the tests step before
 * they assert on them. Log gathers Debug.Log output through Trace while it is alive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Constants;
using UnityEngine;
using Xunit;

public class HelperJobsTests
{
	// n separate vertices, one triangle per three of them.
	static Mesh Mesh(int n) => new Mesh { vertices = Enumerable.Range(0, n).Select(i => new Vector3(i % 3, 1 + i / 3, 0)).ToArray(), triangles = Enumerable.Range(0, n).ToArray() };
	static Material Mat(string name) => new Material((Shader)null) { name = name };
	/// <summary>
	/// Each step advances the host by 0.05 s, three steps by default; downloads and work queued
	/// through Loom are only seen after such steps.
	/// </summary>
	static void Frames(int n = 3) { for (int i = 0; i < n; i++) Host.Step(0.05f); }
	/// <summary>
	/// Vertex counts of go's own MeshFilter and its children's, in GetComponentsInChildren order; a
	/// part whose own filter was removed lists only its pieces.
	/// </summary>
	static int[] Counts(GameObject go) => go.GetComponentsInChildren<MeshFilter>().Select(f => f.sharedMesh.vertexCount).ToArray();

	/// <summary>
	/// The part is parented before its components are added; passing two materials makes a
	/// multi-material part, which both batchers leave whole.
	/// </summary>
	static GameObject Part(GameObject parent, string name, Mesh mesh, params Material[] materials)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterials = materials;
		return go;
	}

	// A bundle served by the game server stand-in: one item view under the entry name.
	static string Bundle(string id, string entry = null)
	{
		var folder = Directory.CreateDirectory(Path.Combine(World.Server.DataFolder, "assets")).FullName;
		// Writes the bundle as JSON under the server's assets folder and returns its URL; for
		// example Bundle("ColorJ30", "Entry") puts a ColorBuyableItemView with buyableItem id
		// ColorJ30 under the key Entry, which is why a later load of that entry reports id
		// ColorJ30 and an object named Entry.
		File.WriteAllText(Path.Combine(folder, "item_" + id + ".unity3d"), "{\"" + (entry ?? id) + "\": {\"ColorBuyableItemView\": {\"buyableItem\": {\"id\": \"" + id + "\", \"itemType\": \"Color\"}}}}");
		return World.Server.Address + "/assets/item_" + id + ".unity3d";
	}

	/// <summary>
	/// Loom runs as a component on its own GameObject; the tests that call Loom or CountryUtils
	/// create one after World.Fresh().
	/// </summary>
	static Loom NewLoom() => new GameObject("loom").AddComponent<Loom>();

	// Debug.Log lines (they go to Trace).
	sealed class Log : TraceListener
	{
		public readonly List<string> Lines = new List<string>();
		/// <summary>
		/// Registers itself with Trace when created and removes itself on Dispose, so lines are
		/// only gathered inside the using block; Write without a line end is dropped.
		/// </summary>
		public Log() { Trace.Listeners.Add(this); }
		public override void Write(string m) { }
		public override void WriteLine(string m) => Lines.Add(m);
		protected override void Dispose(bool d) { Trace.Listeners.Remove(this); base.Dispose(d); }
	}

	[Fact]
	public void J29_BatchingCombinesByMaterialAndSplitsLargeMeshes()
	{
		World.Fresh();
		Material a = Mat("A"), b = Mat("B");
		GameObject root = new GameObject("level"), store = new GameObject("store");
		Part(root, "a1", Mesh(3), a);
		// a2 is moved 100 units away, yet it still ends up in the same combined mesh as a1: 3 + 6
		// = 9 vertices.
		Part(root, "a2", Mesh(6), a).transform.position = new Vector3(100, 0, 0);
		Part(root, "b1", Mesh(3), b);
		StaticBatching.Batch(root, store.transform);
		Frames(1);
		// One child per material, named StaticBatchingBy_ plus the material's name; the names are
		// sorted because child order is not asserted.
		Assert.Equal(new[] { "StaticBatchingBy_A", "StaticBatchingBy_B" }, Enumerable.Range(0, store.transform.childCount).Select(i => store.transform.GetChild(i).name).OrderBy(n => n));
		var combined = store.transform.Find("StaticBatchingBy_A").GetComponentsInChildren<MeshFilter>().Single();
		Assert.Equal(9, combined.sharedMesh.vertexCount);
		Assert.Same(a, combined.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Empty(root.GetComponentsInChildren<MeshFilter>());

		// A lone 300-vertex part is cut into pieces of 180 and 120 vertices under it and loses its
		// own MeshFilter; the next test shows that a part of exactly 180 stays whole.
		var part = Part(new GameObject("big"), "p", Mesh(300), a);
		DynamicBatching.Batch(part.transform.parent.gameObject);
		Assert.Equal(new[] { 180, 120 }, Counts(part));
		Assert.Null(part.GetComponent<MeshFilter>());
	}

	[Fact]
	public void DynamicBatchingSplitsOnlyOverTheLimitOrScaled()
	{
		World.Fresh();
		var m = Mat("M");
		var root = new GameObject("root");
		// Exactly 180 vertices is not over the limit, so this part gets no child pieces.
		var exact = Part(root, "exact", Mesh(180), m);
		var scaled = Part(root, "scaled", Mesh(3), m);
		// A non-unit scale splits even a 3-vertex mesh: the scale is baked into the child's
		// vertices and the part is reset to scale one, so vertex (1,1,0) becomes (2,3,0).
		scaled.transform.localScale = new Vector3(2, 3, 1);
		// 300 vertices but two materials: the part keeps one 300-vertex mesh and gets no pieces.
		var multi = Part(root, "multi", Mesh(300), m, Mat("N"));
		DynamicBatching.Batch(root, true);
		Assert.Equal(0, exact.transform.childCount);
		Assert.True(scaled.transform.GetChild(0).gameObject.isStatic);
		Assert.Equal(Vector3.one, scaled.transform.localScale);
		Assert.Equal(new Vector3(2, 3, 0), scaled.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertices[1]);
		Assert.Equal(new[] { 300 }, Counts(multi));
	}

	[Fact]
	public void StaticBatchingLeavesIgnoredMultiMaterialAndSmallMeshesAndGroupsByCell()
	{
		World.Fresh();
		var m = Mat("M");
		// The store is on layer 5, and the combined mesh is expected on that layer.
		GameObject root = new GameObject("root"), store = new GameObject("store") { layer = 5 }, ignored = new GameObject("ignored");
		ignored.transform.parent = root.transform;
		// Parts under an object with StaticBatchingIgnore keep their MeshFilter.
		ignored.AddComponent<StaticBatchingIgnore>();
		var keep = Part(ignored, "keep", Mesh(3), m);
		var multi = Part(root, "multi", Mesh(3), m, Mat("N"));
		// The only batchable part here: its vertices at x 0..2, moved by 100, give combined bounds
		// starting at x 100, so the combined vertices carry the part's world position.
		Part(root, "moved", Mesh(3), m).transform.position = new Vector3(100, 0, 0);
		StaticBatching.Batch(root, store.transform);
		Frames(1);
		Assert.NotNull(keep.GetComponent<MeshFilter>());
		Assert.NotNull(multi.GetComponent<MeshFilter>());
		var made = store.GetComponentsInChildren<MeshFilter>().Single();
		Assert.Equal(5, made.gameObject.layer);
		Assert.Equal(100, made.sharedMesh.bounds.min.x, 3);

		// An item with its grid and minimum on: cells 200 apart stay apart, meshes of 180 vertices or fewer stay.
		World.Fresh();
		root = new GameObject("root");
		Part(root, "near", Mesh(183), m);
		Part(root, "far", Mesh(183), m).transform.position = new Vector3(200, 0, 0);
		var small = Part(root, "small", Mesh(180), m);
		// Batch() returns the built meshes directly, with no frame stepped: two of 183 vertices
		// rather than one of 366.
		Assert.Equal(new[] { 183, 183 }, new StaticBatchingItem { root = root, storeRoot = new GameObject("s").transform }.Batch().Select(x => x.vertexCount));
		Assert.NotNull(small.GetComponent<MeshFilter>());
	}

	// Resources first, then the bundle recorded under the id, downloaded once and kept by its URL (any version, file gone too) until Unload;
	// Loom runs work on another thread, queues it back to the main thread and downloads.
	[Fact]
	public void J30_LoadersTakeResourcesThenTheRecordedBundleAndLoomRunsWorkOnTheMainThread()
	{
		World.Fresh();
		var prefab = Host.NewPrefab("ColorRes");
		prefab.AddComponent<ColorBuyableItemView>().SetBuyableItem(new ColorBuyableItem { id = "FromResources" });
		// Both a Resources prefab and a recorded bundle exist for ColorRes; the id FromResources
		// in the result shows which one wins.
		Host.RegisterPrefab("Garage/Color/ColorRes", prefab);
		// PlayerPrefs maps an item id to its bundle URL, and the loaders find the bundle through
		// that record.
		PlayerPrefs.SetString("ColorRes", Bundle("ColorRes"));
		var url = Bundle("ColorJ30", "Entry");
		PlayerPrefs.SetString("ColorJ30", url);
		ColorBuyableItemView got = null, view = null;
		GameObject obj = null;
		AssetBundle bundle = null, again = null;
		AssetsLoader.Load<ColorBuyableItemView>("ColorRes", v => got = v);
		// Fetches the ColorJ30 bundle before any loader asks for it, so the later loads can be
		// served from what the manager keeps.
		AssetBundleManager.Load(url, b => bundle = b);
		Frames();
		// The file is gone from the server, yet the two loads below still succeed, since the
		// bundle fetched above is kept by its URL.
		File.Delete(Path.Combine(World.Server.DataFolder, "assets", "item_ColorJ30.unity3d"));
		AssetsLoader.Load<ColorBuyableItemView>("ColorJ30", "Entry", v => view = v);
		AssetsLoader.LoadObj<GameObject>("ColorJ30", "Entry", o => obj = o);
		// A vinyl's texture entry loads as a Texture2D.
		File.WriteAllText(Path.Combine(World.Server.DataFolder, "assets", "item_VynilNeon.unity3d"), "{\"NeonTexture\": {\"$type\": \"UnityEngine.Texture2D\", \"width\": 64}}");
		PlayerPrefs.SetString("VynilNeon", World.Server.Address + "/assets/item_VynilNeon.unity3d");
		Texture2D texture = null;
		AssetsLoader.LoadObj<Texture2D>("VynilNeon", "NeonTexture", t => texture = t);
		// A different version number still gives the same kept bundle object.
		AssetBundleManager.Load(url, b => again = b, 2);
		Frames();
		Assert.Equal(("FromResources", "ColorJ30", "Entry"), (got.BuyableItem.id, view.BuyableItem.id, obj.name));
		Assert.Equal(("NeonTexture", 64), (texture.name, texture.width));
		File.Delete(Path.Combine(World.Server.DataFolder, "assets", "item_VynilNeon.unity3d"));
		Assert.Same(bundle, again);
		AssetBundleManager.Unload(url);
		// bundle still holds a reference, so this relies on Object's == treating an unloaded, dead
		// object as null; Assert.Null would see the reference.
		Assert.True(bundle == null);

		NewLoom();
		int main = Thread.CurrentThread.ManagedThreadId, ranOn = -1;
		using (var queued = new ManualResetEventSlim())
		{
			// RunAsync returns null here; the work runs on another thread and only queues the
			// update of ranOn, setting the event once it has queued it.
			Assert.Null(Loom.RunAsync(() => { Loom.QueueOnMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId); queued.Set(); }));
			Assert.True(queued.Wait(5000));
		}
		// The queued action has not run yet: it waits for a frame on the main thread.
		Assert.Equal(-1, ranOn);
		Result<string> ok = null;
		Loom.Download(World.Server.Address + "/api/token", null, r => ok = r);
		Frames();
		// During Frames the queued action ran on the test's own thread, the one that steps the
		// host.
		Assert.Equal(main, ranOn);
		Assert.Contains("token", ok.value);
	}

	[Fact]
	public void LoadersGiveNullWithoutBundleAndDownloadAgainAfterUnload()
	{
		World.Fresh();
		int nulls = 0;
		// Neither a Resources prefab nor a recorded bundle exists for ColorNone, so both callbacks
		// run at once with null; a non-null result would add 9, and the sum is checked before any
		// frame.
		AssetsLoader.Load<ColorBuyableItemView>("ColorNone", v => nulls += v == null ? 1 : 9);
		AssetsLoader.LoadObj<GameObject>("ColorNone", "ColorNone", v => nulls += v == null ? 1 : 9);
		Assert.Equal(2, nulls);

		// Two loads of one URL before it has arrived both get the bundle.
		var url = Bundle("ColorObj");
		var bundles = new List<AssetBundle>();
		AssetBundleManager.Load(url, bundles.Add);
		AssetBundleManager.Load(url, bundles.Add);
		Frames();
		// A bundle without the entry, or a recorded bundle that cannot be had, gives null.
		PlayerPrefs.SetString("ColorObj", url);
		PlayerPrefs.SetString("ColorGone", World.Server.Address + "/assets/item_ColorGone.unity3d");
		// The ColorObj bundle holds only the entry ColorObj, since Bundle defaults the entry to
		// the id, so Missing gives null.
		AssetsLoader.Load<ColorBuyableItemView>("ColorObj", "Missing", v => nulls += v == null ? 1 : 9);
		// ColorGone is recorded but no file exists for it on the server, so both of its loads give
		// null: 2 + 3 = 5 after the frames.
		AssetsLoader.Load<ColorBuyableItemView>("ColorGone", v => nulls += v == null ? 1 : 9);
		AssetsLoader.LoadObj<GameObject>("ColorGone", "ColorGone", v => nulls += v == null ? 1 : 9);
		Frames();
		Assert.Equal(5, nulls);
		// Once unloaded, a bundle is downloaded again: with its file gone the load gets null.
		File.Delete(Path.Combine(World.Server.DataFolder, "assets", "item_ColorObj.unity3d"));
		AssetBundleManager.Unload(url);
		// Unlike the earlier test, where the file was deleted while the bundle was still kept, the
		// unload forces a new download, which now fails and hands null to the callback.
		AssetBundleManager.Load(url, bundles.Add, 2);
		Frames();
		Assert.Equal(3, bundles.Count);
		Assert.NotNull(bundles[0]);
		Assert.NotNull(bundles[1]);
		Assert.Null(bundles[2]);

		// The id is the part of the file name between item_ and .unity3d.
		Assert.Equal("Car1", AssetsLoader.GetIdFromUrl("http://127.0.0.1:80/a/item_Car1.unity3d"));
		Assert.Null(AssetsLoader.GetItemDirectory("Wheel"));
	}

	[Fact]
	public void LoomReportsAMissingDownloadAsAnError()
	{
		World.Fresh();
		NewLoom();
		Result<string> missing = null;
		Loom.Download(World.Server.Address + "/assets/none.unity3d", null, r => missing = r);
		Frames();
		// A URL with no file behind it gives a result with HasError set and no value, delivered
		// after the frames.
		Assert.True(missing.HasError);
		Assert.Null(missing.value);
	}

	[Fact]
	public void J31_SmallHelpersAnswerTheirCallers()
	{
		World.Fresh();
		// One country record: the lookup made from this machine matches its 127. start, and the
		// next three fields come back as country, countryCode and city; the next test, with only a
		// 10. record, gets status fail.
		File.WriteAllText(Path.Combine(World.Server.DataFolder, "countries.txt"), "127.|Localhost|LH|Loopback\n");
		NewLoom();
		Country country = null;
		CountryUtils.GetCountryInformation(c => country = c);
		Frames();
		Assert.True(country.IsValid);
		Assert.Equal(("Localhost", "LH", "Loopback"), (country.country, country.countryCode, country.city));

		// rank comes back as a number while highscore, cars, cash and level come back as strings,
		// and data.userName becomes uid.
		var row = new PlayerModel("{\"rank\": 2, \"highscore\": 150, \"data\": {\"userName\": \"bob\", \"cars\": 3, \"cash\": 40, \"level\": 7}}".DeserializeToDictionary());
		Assert.Equal((2, "150", "bob", "3", "40", "7"), (row.rank, row.highScore, row.uid, row.carsCount, row.cash, row.level));
		// 2 gives the ordinal 2nd; the factor 1.25 gives +25%, the part above 1 as a percentage.
		Assert.Equal(("2nd", "+25%"), (2L.EnglishNumber(), 1.25f.PlusPercent()));
		// AndroidJavaObject answers getPackageName, versionName and versionCode from these Host
		// fields.
		Host.AndroidPackage = "com.test.app"; Host.AndroidVersionName = "2.5"; Host.AndroidVersionCode = 25;
		Assert.Equal(("com.test.app", "2.5", 25), (BundleUtilities.BundleIdentifier, BundleUtilities.BundleVersion, BundleUtilities.BundleVersionCode));
	}

	[Fact]
	public void CountryLookUpIsInvalidForAnUnknownAddressOrNoService()
	{
		World.Fresh();
		File.WriteAllText(Path.Combine(World.Server.DataFolder, "countries.txt"), "10.|Elsewhere|EL|Far\n");
		NewLoom();
		Country unknown = null, down = null;
		CountryUtils.GetCountryInformation(c => unknown = c);
		Frames();
		// Port 1 on the local machine has no service, so the lookup fails outright: status stays
		// null rather than fail.
		CountryUtils.LookupUrl = "http://127.0.0.1:1/json";
		CountryUtils.GetCountryInformation(c => down = c);
		Frames();
		Assert.Equal(("fail", false), (unknown.status, unknown.IsValid));
		Assert.Equal((null, false), (down.status, down.IsValid));
	}

	[Fact]
	public void StringAndSystemHelpersKeepTheirDocumentedEdges()
	{
		// The result starts at the separator and keeps it, but a separator at index 0 gives an
		// empty string, as does a missing one: abc:def gives :def, while :def and abc give empty.
		Assert.Equal(new[] { ":def", "", "" }, new[] { "abc:def", ":def", "abc" }.Select(s => s.SubstringFromOccurence(":")));
		// A JSON array, not an object, gives null.
		Assert.Null("[1, 2]".DeserializeToDictionary());

		var original = new Dictionary<string, List<int>> { ["a"] = new List<int> { 1 } };
		// The inner list is copied too: adding 2 to the clone leaves the original's list holding
		// only 1.
		original.DeepClone()["a"].Add(2);
		Assert.Equal(new[] { 1 }, original["a"]);
		// With every weight zero the last index, 2, comes back; with weights 0, 5, 0 only index 1
		// can be picked, checked over 20 draws.
		Assert.Equal(2, new[] { 0, 0, 0 }.GetRandomIndex());
		Assert.All(Enumerable.Range(0, 20), _ => Assert.Equal(1, new[] { 0, 5, 0 }.GetRandomIndex()));
		Assert.Equal(-1, new[] { "a", "b" }.FindIndex("c"));
		// A value that is not an int throws InvalidCastException instead of being skipped.
		Assert.Throws<InvalidCastException>(() => new Dictionary<string, object> { ["x"] = 1, ["y"] = "s" }.ConvertToDictionaryOfType<int>());
		var t = new DateTime(2020, 5, 6, 1, 2, 3, DateTimeKind.Utc).ChangeTime(7, 8, 9, 10);
		// ChangeTime sets hour, minute, second and millisecond and keeps the date and Kind; Kind
		// is checked on its own because DateTime equality compares ticks only.
		Assert.Equal((new DateTime(2020, 5, 6, 7, 8, 9, 10), DateTimeKind.Utc), (new DateTime(t.Ticks), t.Kind));
	}

	[Fact]
	public void FacebookParsersFallBackAsDocumented()
	{
		// Get on a JSON array gives null, and a user object without a name gives a null user name.
		Assert.Equal((null, null), (FBUtil.Get("[1]", "id"), FBUtil.GetUserName("{\"id\": 1}")));
		// Scores without a data list come back as an empty list rather than null.
		Assert.Equal((0, 1), (FBUtil.DeserializeScores("{}").Count, FBUtil.DeserializeScores("{\"data\": [{\"score\": 1}]}").Count));
		Assert.Equal(2, FBUtil.DeserializeJSONFriends("{\"friends\": {\"data\": [1, 2]}}").Count);
		// data without a url gives null, while a missing data key throws KeyNotFoundException.
		Assert.Null(FBUtil.DeserializePictureURLString("{\"data\": {}}"));
		Assert.Throws<KeyNotFoundException>(() => FBUtil.DeserializePictureURLString("{}"));
	}

	[Fact]
	public void ListenersSocialUsersAndCollidersAnswerAsTheCodeSays()
	{
		World.Fresh();
		using (var log = new Log())
		{
			var go = new GameObject("dtd");
			go.AddComponent<DevToDevPaymentVerificationListener>().VerifyPaymentWithBase64Receipt("r");
			go.AddComponent<DevToDevTimeVerificationListener>().CheckTime();
			foreach (var (method, letter) in new[] { ("onPaymentVerified", "s"), ("onPaymentVerified", "z"), ("onTimeVerified", "r"), ("onTimeVerified", "?") }) go.SendMessage(method, letter);
			// Builds one entry whose profile holds key set to the argument, or an empty profile
			// when called with no argument; a second argument would throw for a duplicate key.
			Dictionary<string, object> Entry(params string[] key) => new Dictionary<string, object> { ["profile"] = key.ToDictionary(k => "key", k => (object)k) };
			new SocialUsersController().LoadUsers(new object[] { Entry("a"), Entry(), Entry("b") });
			// Only status lines, with their prefix removed, and a bare 2 are kept, in the order
			// the calls above logged them.
			Assert.Equal(new[] { "Invalid", "Valid", "Sanbox", "InternalError", "Rewind", "Valid", "2" },
				log.Lines.Where(l => l.StartsWith("Verification status") || l == "2").Select(l => l.Replace("Verification status", "")));
		}
		// An entry with no profile at all throws KeyNotFoundException, while the empty profile
		// above does not.
		Assert.Throws<KeyNotFoundException>(() => new SocialUsersController().LoadUsers(new object[] { new Dictionary<string, object>() }));

		var one = new GameObject("one").AddComponent<ME.MECollider>();
		var two = new GameObject("two").AddComponent<ME.MECollider>();
		two.transform.position = new Vector3(1.5f, 0, 0);
		two.transform.localScale = new Vector3(2, 1, 1);
		// The numbers fit a box one unit wide per unit of scale: one covers x -0.5..0.5 and two,
		// at 1.5 with width 2, covers 0.5..2.5, so they only touch, at x 0.5, the reported point.
		Assert.True(one.Intersects(two, out var hit));
		Assert.Equal(new Vector3(0.5f, 0, 0), hit.collisionPoint);
		two.center = new Vector3(0.01f, 0, 0);
		// Moving two's center by 0.01 opens a gap between the boxes, and no hit is expected.
		Assert.False(one.Intersects(two, out hit));
		// The result is (1,0,0) turned 90 degrees about the y axis; Vector3's == allows the tiny
		// float error of the turn.
		Assert.True(new Vector3(1, 0, 0).RotateAround(new Vector3(5, 5, 5), 90) == new Vector3(0, 0, -1));
	}

	[Fact]
	public void ConstantRulesAndBestStatsUpdateEveryRecord()
	{
		World.Fresh();
		// IsTankage needs the exact case, and IsUpgrade accepts an upgrade id with a suffix but
		// not the VIP upgrade, which only IsVipUpgrade accepts.
		Assert.Equal((true, false, true, false, true), (Android.IsTankage(Android.TANKAGE_COST), Android.IsTankage(Android.TANKAGE_COST.ToUpper()),
			Android.IsUpgrade(Android.UPGRADE + "2"), Android.IsUpgrade(Android.VIP_UPGRADE), Android.IsVipUpgrade(Android.VIP_UPGRADE)));
		Assert.Equal("PaintButtonKey", Translations.KeyForItemType(BuyableItemType.Color));
		// An item type with no translation key throws a plain Exception; Assert.Throws matches
		// that exact type.
		Assert.Throws<Exception>(() => Translations.KeyForItemType(BuyableItemType.DdShowcase));
		var seen = new List<(bool, bool, bool, bool)>();
		foreach (var scene in new[] { Scenes.RACE_CITY_NIGHT, Scenes.RACE_TUTORIAL, Scenes.CAR_SHOP })
		{
			// Each scene is registered with an empty setup, loaded and given one frame before the
			// Scenes checks run.
			Host.RegisterScene(scene, () => { });
			Application.LoadLevel(scene);
			Frames(1);
			seen.Add((Scenes.IsNightScene(), Scenes.IsInGame(), Scenes.IsTutorial(), Scenes.IsInCarShop()));
		}
		// Only the night city race counts as in game and at night; the tutorial is not counted as
		// in game, and only the car shop counts as the car shop.
		Assert.Equal(new[] { (true, true, false, false), (false, false, true, false), (false, false, false, true) }, seen);

		// Distance improves first; points and coins must still be taken.
		var race = new Race(new CarBuyableItem());
		race.AddDistance(2);
		race.RegisterNearMiss(20);
		var best = new BestStats { saved = true, distance = 1 };
		// Distance 2 beats the saved 1, so the update reports a change, takes the race's points
		// and near-miss money, and clears saved.
		Assert.True(best.UpdateStats(race));
		Assert.True(race.PointsWithBonus > 0 && race.NearMissMoney > 0);
		Assert.Equal((2f, (float)race.PointsWithBonus, (int)race.NearMissMoney, false), ((float)best.distance, (float)best.points, (int)best.coins, best.saved));
		best.saved = true;
		// The same race again improves nothing: false is returned and saved is left true.
		Assert.False(best.UpdateStats(race));
		Assert.True(best.saved);
	}
}
