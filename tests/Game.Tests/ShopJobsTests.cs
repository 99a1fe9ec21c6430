/*
 * End-to-end tests that drive the game through a scripted host. Each test boots a fresh world,
 * feeds player commands through Play (click, wait, key, type, drag and so on), then checks
 * windows, labels, player data, prefs and the loaded scene. The helpers at the top turn host
 * object specs into objects, label texts and window types. Passing the folder returned by Boot
 * back into Boot starts a second run on the same saved data, which is how restarts are checked.
 * All tests share one static world, so they run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ObreDor.Social;
using Parse;
using RealtimeMultiplayer;
using UnityEngine;
using Xunit;
using W = ME.Windows.WindowType;

public class ShopJobsTests
{
	/// <summary>
	/// Returns the data folder of this start; handing it back later reuses that folder's saved
	/// state as a restart would.
	/// </summary>
	static string Boot(string keep = null) => World.Boot(keep);
	static void Play(params string[] commands) => World.Play(commands);
	static GameObject Find(string spec) => Program.Find(spec);
	/// <summary>
	/// The UILabel must sit on the found object itself; labels on its children are not read here.
	/// </summary>
	static string Text(string spec) => Find(spec).GetComponent<UILabel>().text;
	/// <summary>
	/// Yields null when no such object exists, which the statistics check relies on.
	/// </summary>
	static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	/// <summary>
	/// Searches every live Window object, not just the top one, so a window covered by another
	/// still counts as open.
	/// </summary>
	static bool Open(W type) => UnityEngine.Object.FindObjectsOfType<Window>().Any(w => w.GetWindowType() == type);
	/// <summary>
	/// Null when ME.Windows has no last window; the tests compare it directly with window types or
	/// null.
	/// </summary>
	static W? Top => ME.Windows.GetLastWindow()?.GetWindowType();
	/// <summary>
	/// Only valid when the top window carries a WindowError component; the store, level and
	/// screenshot messages are read this way.
	/// </summary>
	static string TopText => ME.Windows.GetLastWindow().GetComponent<WindowError>().textLabel.text;
	static PlayerInfo Player => DataModel.PlayerInfo;
	static CarBuyableItem Car => DataModel.Inventory.CurrentCar;
	static string Saved => PlayerPrefs.GetString(Constants.Prefs.SAVE);
	/// <summary>
	/// Creates the assets folder first so a write succeeds in a fresh data folder; the download
	/// test requests these files from the server's /assets/ path.
	/// </summary>
	static string Asset(string file) { Directory.CreateDirectory(Path.Combine(World.Server.DataFolder, "assets")); return Path.Combine(World.Server.DataFolder, "assets", file); }
	/// <summary>
	/// The path climbs five levels from the test binary's folder to the bundle; tests copy its text
	/// and derive other items by replacing "Silver".
	/// </summary>
	static string SilverBundle => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/data/assets/item_ColorSilver.unity3d"));

	// The n-th object of that name (as the host counts them) whose label child shows the text.
	static string Row(string name, string text)
	{
		// Tries #1, #2 and so on and returns the first spec with a matching label. The match is
		// exact and includes the object's own label. There is no upper bound, so the loop only
		// returns on a match.
		for (int i = 1; ; i++) if (Find(name + "#" + i).GetComponentsInChildren<UILabel>().Any(l => l.text == text)) return name + "#" + i;
	}

	// Garage: the listed item labels, the centred item, the car body's colour.
	static string[] Items => UnityEngine.Object.FindObjectsOfType<ScrollItemView>().Where(v => v.transform.parent.name == "Grid").Select(v => v.text.text).ToArray();
	static BuyableItem Selected => BuyButton.Instance.selectedItem;
	/// <summary>
	/// Garage checks compare this colour exactly with Color.blue, red or yellow.
	/// </summary>
	static Color Body => GarageCarController.Instance.CarResources.bodyMaterial.GetColor("_Color");
	/// <summary>
	/// Two seconds let the garage come up before the category tab is clicked; one more lets its
	/// list fill.
	/// </summary>
	static void Garage(string category) => Play("click Garage", "wait 2", "click " + category, "wait 1");

	// The network window: its loading window stays on top until the users query, run on a worker thread, has come back.
	static void NetworkWindow()
	{
		// The two frames let the click raise the loading window before the loop looks for it.
		Play("click Multiplayer", "frame 2");
		// Steps one frame at a time while the loading window is open. The cap is ten seconds of
		// real time, not game time; on timeout the test simply carries on.
		for (var watch = System.Diagnostics.Stopwatch.StartNew(); Open(W.WaitWindow) && watch.ElapsedMilliseconds < 10000;) Play("frame");
		Play("wait 0.5");
	}

	[Fact]
	public void J11_NewItemsAreDownloadedOnceIntoTheGarage()
	{
		Boot();
		// The URL under which the download should be recorded in PlayerPrefs, in both directions.
		var url = World.Server.Address + "/assets/item_ColorSilver.unity3d";
		File.WriteAllText(Asset("item_ColorSilver.unity3d"), SilverBundle);
		Play("click NewCars", "wait 1");
		Assert.Equal(W.DownloadAssets, Top);
		// Download closes the window and stores item id → URL and URL → item id.
		Play("click Download", "wait 1");
		Assert.Null(Top);
		Assert.Equal(url, PlayerPrefs.GetString("ColorSilver"));
		Assert.Equal("ColorSilver", PlayerPrefs.GetString(url));
		Assert.Contains("ColorSilver", GarageManager.Instance.buyableItems);
		// The same bundle is now known, so a second look finds nothing new.
		Play("click NewCars", "wait 1");
		Assert.True(Open(W.NoUpdatesAreAvailable));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DownloadFailuresRecordNothingAndANewItemIsInTheGarageAfterARestart()
	{
		var folder = Boot();
		var file = Asset("item_ColorMint.unity3d");
		try
		{
			// Nothing listens on port 1 of the loopback address, so the item list request fails;
			// it must end in an OK window with no wait window left behind.
			HTTPClient.Server = "http://127.0.0.1:1";
			Play("click NewCars", "wait 1");
			Assert.Equal(W.OkWindow, Top);
			Assert.False(Open(W.WaitWindow));
			Play("click Ok", "wait 1");
			// Restores the real server before the cases that need it.
			HTTPClient.Server = World.Server.Address;

			// Listed, then gone before the download: the wait ends, nothing is kept.
			File.WriteAllText(file, SilverBundle.Replace("Silver", "Mint"));
			Play("click NewCars", "wait 1");
			// The file is deleted after it was listed but before Download, so the download itself
			// fails and no pref may be written.
			File.Delete(file);
			Play("click Download", "wait 1");
			Assert.False(Open(W.WaitWindow));
			Assert.False(PlayerPrefs.HasKey("ColorMint"));

			File.WriteAllText(file, SilverBundle.Replace("Silver", "Mint"));
			Play("click NewCars", "wait 1", "click Download", "wait 1");
			// Gone from the server: the next start reads it from the device's cache.
			File.Delete(file);
			Boot(folder);
			Garage("Paint");
			Assert.Contains("Mint", Items);
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void J12_StoreShowsPricesAndAnUnpaidPurchaseTellsThePlayer()
	{
		Boot();
		Assert.Equal("$0.99", Text("GoldPack/costLabel"));
		Assert.Equal("1000", Text("GoldPack/gameCostLabel"));
		Assert.Equal("50", Text("PremiumPack/gameCostLabel"));
		// Without TestPaid the purchase fails: the error message shows and gold stays at the
		// starting 500.
		Play("click GoldPack", "wait 0.5");
		Assert.Equal(W.LowLevelWindow, Top);
		Assert.Equal("Something went wrong. Please try again later.", TopText);
		Assert.Equal(500, (int)Player.Gold);
		Assert.False(Player.PaidOnce);
	}

	[Fact]
	public void PaidProductsCreditTheirCurrencyTankAndVipBonus()
	{
		Boot();
		// Makes purchases succeed, so each product credits at once.
		Unibiller.TestPaid = true;
		Play("click GoldPack", "click PremiumPack", "click BiggerTank");
		// The VIP upgrade has no button on this screen, so it is bought by calling the money
		// manager directly.
		MoneyManager.Instance.Purchase(Constants.Android.VIP_UPGRADE);
		Play("wait 0.5");
		// Starting 500 plus 1000 from the gold pack plus 40000 from the other purchases gives
		// 41500.
		Assert.Equal(500 + 1000 + 40000, (int)Player.Gold);
		Assert.Equal(50, (int)Player.PremiumGold);
		var fuel = (F2PTimeManager)DataModel.FuelManager;
		// The bigger tank raises the fuel size to 11 and fills it, so value equals size.
		Assert.Equal((11, 11), ((int)fuel.Size, (int)fuel.Value));
		Assert.True(Player.PaidOnce);
		// The gold label shows the same 41500 total as the player data.
		Assert.Equal("41500", Text("Gold/goldLabel"));
		Assert.Null(Top);
	}

	[Fact]
	public void J13_SignedInPlayerListsFriendsAndOpensAConnection()
	{
		var folder = Boot();
		var picture = Path.Combine(folder, "alice.png");
		File.WriteAllBytes(picture, new Texture2D(2, 2).EncodeToPNG());
		// This saved Parse user shows up later as a friend row.
		new ParseUser { ["fullName"] = "Alice", ["image"] = "file://" + picture }.SaveAsync();
		Play("click Achievements");
		// Clicking Achievements signs the social player in and shows the achievements.
		Assert.True(SocialPlayer.IsLogined && Social.AchievementsShown);
		var options = One<OptionsFB>();
		Play("click LogIn", "wait 0.5");
		Assert.False(options.logInButton.activeSelf);
		Assert.True(options.logOutButton.activeSelf);
		// The name comes from the social network and reaches the label, the player data, the
		// options label and the Parse user.
		Assert.Equal("Stand-in User", Text("Social/userName"));
		Assert.Equal("Stand-in User", Player.PlayerName);
		Assert.Equal("Stand-in User", Text("SocialName/label"));
		Assert.NotSame(options.defaultAvatar, options.avatar.mainTexture);
		Assert.Equal("Stand-in User", ParseUser.CurrentUser["fullName"]);

		NetworkWindow();
		// Rows are sorted numerically with int.Parse, so every number label must parse; the next
		// check requires them to run 1, 2, … n with no gaps.
		var rows = UnityEngine.Object.FindObjectsOfType<FBUser>().Select(u => u.numberLabel.text).OrderBy(int.Parse).ToArray();
		Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => i.ToString()), rows);
		Play("click " + Row("FriendRow", "Alice"), "wait 0.5");
		Assert.Equal(W.SocialNetworkLoginWindow, Top);
		var connect = ME.Windows.GetLastWindow().GetComponent<FBOpenConnectWindow>();
		Assert.Equal("Alice", connect.nameLabel.text);
		// The host button carries the player's own name as the session name, the join button the
		// friend's.
		Assert.Equal(("Stand-in User", "Alice"), (connect.hostFBbutton.sessionName, connect.joinFBbutton.sessionName));
		Assert.NotNull(connect.texture.mainTexture);

		Play("click LogOut", "wait 0.5");
		Assert.True(options.logInButton.activeSelf);
		Assert.Same(options.defaultAvatar, options.avatar.mainTexture);
		// A later log-in shows the network's name, whatever name the player had.
		Play("type Options/Name/Input Bob", "click LogIn", "wait 0.5");
		Assert.Equal("Stand-in User", Text("SocialName/label"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ScreenshotNeedsSignInThenPostsAndShareCarriesWholePoints()
	{
		Boot();
		// Capture while signed out must ask for sign-in instead of posting.
		Play("click Garage", "wait 2", "click Capture", "wait 0.5");
		Assert.Equal(W.SocialNetworkLoginWindow, Top);
		Play("key Escape", "wait 0.5");
		// Signs in directly, since the login window was only dismissed.
		SocialNetworkManager.CurrentSocial.Login();
		// Counting photos before the capture makes the check exact: one capture posts one photo.
		int photos = FB.Photos.Count;
		Play("click Capture", "wait 1");
		Assert.Equal(photos + 1, FB.Photos.Count);
		Assert.Equal(W.LowLevelWindow, Top);
		Assert.Equal("Your screenshot has been posted!", TopText);
		Assert.False(Open(W.WaitWindow));
		Assert.True(One<FBScreenShot>().captureButton.activeSelf);

		DataModel.RaceManager.StartRace();
		var race = DataModel.RaceManager.CurrentRace;
		race.AddDistance(0.123f);
		// The button is added under the name "Share" so that the click command can find it.
		new GameObject("Share").AddComponent<ShareFBButton>();
		Play("click Share");
		// The race scores 2.03 points with bonus, but the posted text carries the whole number 2.
		Assert.Equal(2.03f, race.PointsWithBonus, 2);
		Assert.Equal("I scored 2 points!", FB.Feeds.Last()["linkName"]);
	}

	[Fact]
	public void ConfigIsFetchedAtMostEvery12HoursAndGivesGroupsAndPromocodes()
	{
		// Writes the last-fetch time under invariant culture, hoursAgo hours before now, into the
		// obscured prefs.
		void Fetched(int hoursAgo) => CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("parse_config_last_update", DateTime.Now.AddHours(-hoursAgo).ToString(CultureInfo.InvariantCulture));
		var folder = Boot();
		// Server values are cleared only when a start gets a new folder, so these survive the
		// later restarts on the same folder.
		ParseConfig.ServerValues["cheaters_group"] = new List<object> { "groupA" };
		ParseConfig.ServerValues["promocodes"] = new List<object> { "CODE1" };
		// The trace: 13 h ago fetches groupA; an immediate restart keeps groupA even though the
		// server now says groupB; 11 h ago still keeps it; 13 h ago fetches groupB.
		Fetched(13);
		Boot(folder);
		Assert.Equal(new[] { "groupA" }, LaikaConfig.GetVKGroups());
		Assert.Equal("CODE1", LaikaConfig.GetPromocodes()[0]);
		ParseConfig.ServerValues["cheaters_group"] = new List<object> { "groupB" };
		Boot(folder);
		Assert.Equal(new[] { "groupA" }, LaikaConfig.GetVKGroups());
		Fetched(11);
		Boot(folder);
		Assert.Equal(new[] { "groupA" }, LaikaConfig.GetVKGroups());
		Fetched(13);
		Boot(folder);
		Assert.Equal(new[] { "groupB" }, LaikaConfig.GetVKGroups());
		// A time stored under one locale is read under another.
		Fetched(13);
		InCulture("ko-KR", () => Boot(folder));
		InCulture("en-US", () => Boot(folder));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Swaps the current culture for the call and restores it in finally, even if the call throws.
	/// </summary>
	static void InCulture(string name, Action run)
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try { run(); } finally { CultureInfo.CurrentCulture = culture; }
	}

	/// <summary>
	/// EscapeURL turns a space into "+", but the mail body expects %20, so "Support request" must
	/// become "Support%20request".
	/// </summary>
	static string Url(string text) => WWW.EscapeURL(text).Replace("+", "%20");

	[Fact]
	public void J14_OtherMenuButtonsOpenPagesStoreKeysAndQuit()
	{
		Boot();
		Play("click Rate");
		Assert.Equal("market://details?id=" + Host.AndroidPackage, Host.LastOpenedUrl);
		Play("click Mail");
		// The fixed parts of the body are already encoded; the version, device and OS are escaped
		// at run time with Url.
		Assert.Equal("mailto:support@studio.example?subject=Support%20request&body=Player%20ID%3a%20" + Player.UID + "%0aVersion%3a%20" + Url(Host.AndroidVersionName) + "%0aDevice%3a%20"
			+ Url(SystemInfo.deviceModel) + "%0aOS%3a%20" + Url(SystemInfo.operatingSystem) + "%0aPlease%20describe%20your%20problem%20here.", Host.LastOpenedUrl);
		Play("click Site");
		Assert.Equal("https://studio.example", Host.LastOpenedUrl);
		Play("click NeverAsk");
		// NeverAsk stores 1 under the loginToGP key.
		Assert.Equal(1, PlayerPrefs.GetInt("loginToGP"));
		Play("click Buttons/Statistics", "wait 1");
		Assert.True(Find("UI/Statistics").activeSelf);
		// The statistics panel opens without any TopsLoader object in the scene.
		Assert.Null(One<TopsLoader>());
		Play("key Escape", "wait 0.5");
		Assert.Equal(W.ExitWindow, Top);
		Play("click Yes");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void EscapeClosesOnlyTheTopWindowAndTutorialAndQuitButtonsAct()
	{
		Boot();
		// Escape after opening the gold store closes only that store and leaves the store chooser
		// on top.
		Play("click Buttons/Store", "wait 0.5", "click Goldstore", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal(W.ChooseStoreWindow, Top);
		// The first Escape closes the chooser; the second, with no window left, raises the exit
		// prompt.
		Play("key Escape", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal(W.ExitWindow, Top);
		Play("click No", "wait 0.5");
		Assert.Null(Top);
		Assert.False(Host.QuitRequested);
		Play("click Tutorial", "wait 2");
		Assert.Equal(Constants.Scenes.RACE_TUTORIAL, Application.loadedLevelName);
		// Reboots because the tutorial scene is not the menu that holds the Quit button.
		Boot();
		Play("click Quit");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void J15_QuickGameStartsTheNetworkRaceAndMirrorsTheOtherCar()
	{
		Boot();
		NetworkWindow();
		Play("click Quick", "wait 2");
		Assert.Equal(GameScenes.Network, Application.loadedLevelName);
		// The first quick game joins the room named quick0.
		Assert.Equal("quick0", RealTime.LastRoom);
		Assert.Null(Top);
		var me = LocalPlayer.instance.transform;
		Assert.Equal(new Vector3(4, 0, 0), Find("ClientSpawn").transform.position);
		Assert.Equal(Find("ClientSpawn").transform.position, me.position);
		var other = Find("NetworkCar");
		// After 0.3 s of host time the remote car must sit exactly where the local car was moved,
		// so position goes out and back in unchanged.
		me.position = new Vector3(1.5f, 0, 7.25f);
		Play("wait 0.3");
		Assert.Equal(me.position, other.transform.position);
		// A locale with a decimal comma sends and reads the same wire format.
		me.position = new Vector3(2.5f, 0, 9.75f);
		// Under a decimal-comma culture the position must still round-trip exactly.
		InCulture("de-DE", () => Play("wait 0.3"));
		Assert.Equal(me.position, other.transform.position);
		Play("crash", "key Escape");
		Assert.Equal(W.FinishGame, Top);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NetworkDataIsInterpolatedMalformedDataDroppedAndBoltDrivesTheCar()
	{
		Boot();
		NetworkWindow();
		Play("click Quick", "wait 2");
		var point = NetworkPoint.Instance;
		// Stops the running network coroutines so that only the messages sent below move the
		// remote car.
		point.StopAllCoroutines();
		var other = Find("NetworkCar");
		other.transform.position = Vector3.zero;
		// Four semicolon groups of three numbers: position, Euler rotation, velocity and angular
		// velocity. The velocities apply at once.
		point.receiveOtherData("2.00000,0.00000,4.00000;0.00000,90.00000,0.00000;1.00000,2.00000,3.00000;0.00000,1.00000,0.00000");
		Assert.Equal(new Vector3(1, 2, 3), other.GetComponent<Rigidbody>().velocity);
		Assert.Equal(new Vector3(0, 1, 0), other.GetComponent<Rigidbody>().angularVelocity);
		// After 0.05 s the car is halfway from x 0 to x 2. After 0.11 s in all it sits exactly at
		// (2, 0, 4), turned 90 degrees.
		Host.Step(0.05f);
		Assert.Equal(1, other.transform.position.x, 3);
		Host.Step(0.06f);
		Assert.Equal(new Vector3(2, 0, 4), other.transform.position);
		Assert.Equal(90, other.transform.eulerAngles.y, 2);
		// A message with only three groups is dropped, so position and velocity keep their earlier
		// values.
		point.receiveOtherData("9.00000,9.00000,9.00000;0.00000,0.00000,0.00000;5.00000,5.00000,5.00000");
		Host.Step(0.2f);
		Assert.Equal(new Vector3(2, 0, 4), other.transform.position);
		Assert.Equal(new Vector3(1, 2, 3), other.GetComponent<Rigidbody>().velocity);
		var control = other.GetComponent<CarControl>();
		point.InputGas("0.5,2");
		// A value with no gear part is ignored, leaving motor 0.5 and gear 2 from the previous
		// call.
		point.InputGas("1");
		Assert.Equal((0.5f, 2), (control.motorInput, control.gearInput));
		// Sent under a decimal-comma culture, the input still arrives as 0.25 and gear 3.
		InCulture("de-DE", () => point.sendInputGas(0.25f, 3));
		Assert.Equal((0.25f, 3), (control.motorInput, control.gearInput));

		var car = LocalPlayer.instance;
		BoltNetwork.StartSession(true);
		BoltNetwork.Attach(car.GetComponent<PlayerControl>());
		// Full gas for one second of host time under the Bolt session must give the car speed and
		// move it forward along z.
		car.userInput.GasInput = 1;
		float z = car.transform.position.z;
		Host.Run(1);
		Assert.True(car.motor.control.currentSpeed > 0);
		Assert.True(car.transform.position.z > z);
	}

	[Fact]
	public void J16_BrowsingListsTheCarsItemsAndPreviewsTheChosenOne()
	{
		Boot();
		Garage("Paint");
		Assert.Equal(new[] { "Red", "Blue", "Gold" }, Items);
		Assert.Equal("ColorRed", Selected.id);
		Assert.Equal("Installed", Text("InstallButton/Label"));
		// A paint of the body's colour still brings its other properties.
		var bodyMaterial = GarageCarController.Instance.CarResources.bodyMaterial;
		// Red already matches the body colour, but choosing it must still reset the specular power
		// from 5 back to the paint's 2.
		bodyMaterial.SetFloat("_SpecPower", 5);
		Play("click ScrollItem(Clone)#1", "wait 1");
		Assert.Equal(2f, bodyMaterial.GetFloat("_SpecPower"));
		Play("click ScrollItem(Clone)#2", "wait 1");
		Assert.Equal("ColorBlue", Selected.id);
		Assert.Equal("Blue", BuyButton.Instance.scrollView.CenterScrollItemView().text.text);
		// Blue costs 300 gold or 3 premium; previewing it turns the body blue before any purchase.
		Assert.Equal(("300", "3"), (Text("BuyGold/Price"), Text("BuyPremium/Price")));
		Assert.Equal(Color.blue, Body);
		Play("click Disks", "wait 1", "click Next", "wait 1");
		Assert.Equal("DiskSportModel(Clone)", GarageCarController.Instance.CarResources.frontDisks[0].GetChild(0).name);
		// A car chosen while a paint is still tweened in shows its own paint.
		Play("click Paint", "wait 1", "click ScrollItem(Clone)#3", "click Cars", "wait 0.1", "click Next", "wait 1");
		Assert.Equal("CarBolt", Selected.id);
		Assert.Equal(Color.blue, Body);
		Assert.Equal(("BOLT", "T2", "374"), (Text("Top/carLabel"), Text("Top/tierLabel"), Text("Top/carParamsLabel")));
		Assert.Equal("2", Text("Lock/Level"));
		Play("click Upgrades", "wait 1");
		Assert.Equal("HealthCarAstar", Selected.id);
		Assert.Equal("Health Stock", Text("BuyPanel/Title"));
		var stats = StatsManager.instance;
		// The sliders map health over the range 50 to 140: the current 100 gives (100−50)/90 ≈
		// 0.556, and the next level's 110 gives ≈ 0.667.
		Assert.Equal((100 - 50) / 90f, stats.healthSlider.value, 3);
		Assert.Equal((110 - 50) / 90f, stats.deltaHealthSlider.value, 3);
		var orbit = Camera.main.GetComponent<cameraOrbitGarage>();
		// Zoom switches the orbit distance to 15, and a second click switches it to 23.
		Play("click Zoom", "wait 1.5");
		Assert.Equal(15, orbit.distance, 3);
		Play("click Zoom", "wait 1.5");
		Assert.Equal(23, orbit.distance, 3);
		// A 400-pixel horizontal drag turns the orbit angle x to 8.
		Play("drag 400 0", "wait 1");
		Assert.Equal(8, orbit.x, 2);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J17_BuyingAPaintForGoldInstallsAndSavesIt()
	{
		Boot();
		Garage("Paint");
		// The car's bonus counts a part installed after it was read.
		float bonus = Car.CarBonus;
		GarageItemsObserver.GetItem("ColorBlue").bonus = 1.2f;
		Play("click Next", "wait 1", "click BuyGold", "wait 1");
		Assert.Equal(bonus + 0.2f, Car.CarBonus, 3);
		// The starting 500 gold minus the blue paint's 300 leaves 200.
		Assert.Equal(200, (int)Player.Gold);
		Assert.Equal("ColorBlue", Car.GetIdInSlot(BuyableItemType.Color));
		Assert.Equal("Installed", Text("InstallButton/Label"));
		Assert.Equal("paintBuyClip", NGUITools.playedSounds.Last().name);
		Assert.Contains("ColorBlue", Saved);
		Assert.Equal(Color.blue, Body);
	}

	[Fact]
	public void BuyingRefusesShortagesAndLowLevelAndNeverChargesTwice()
	{
		Boot();
		Garage("Paint");
		// Blue is bought, then the list steps back to red, which is owned but not installed, so
		// the button reads Install.
		Play("click Next", "wait 1", "click BuyGold", "wait 0.5", "click Prev", "wait 1");
		Assert.Equal("Install", Text("InstallButton/Label"));
		Play("click InstallButton", "wait 0.5", "click Next", "wait 1");
		Assert.Equal("ColorRed", Car.GetIdInSlot(BuyableItemType.Color));
		// An owned item is applied without a charge.
		BuyButton.Instance.BuyForGold();
		Assert.Equal("ColorBlue", Car.GetIdInSlot(BuyableItemType.Color));
		Assert.Equal(200, (int)Player.Gold);
		// Gold paint costs premium the player lacks, so the shortage window opens and nothing
		// enters the inventory.
		Play("click Next", "wait 1", "click BuyPremium", "wait 0.5");
		Assert.Equal(W.NotEnoughMoney, Top);
		Assert.False(DataModel.Inventory.IsInInventory(Selected));

		Play("click Close", "wait 0.5", "click Boosters", "wait 1");
		// Two booster purchases use up all 30 premium; the third finds too little.
		Player.PremiumGold = 30;
		Play("click BuyPremium", "wait 0.5", "click BuyPremium", "wait 0.5");
		Assert.Equal(0, (int)Player.PremiumGold);
		Assert.Equal(4, Player.raceCombos.goldBonus);
		Assert.Contains("UpgradeGold", DataModel.Inventory.upgrades);
		Play("click BuyPremium", "wait 0.5");
		Assert.Equal(W.NotEnoughMoney, Top);

		// Locked cars show their level instead of the buy buttons; the call itself names the level.
		Play("click Close", "wait 0.5", "click Cars", "wait 1", "click Next", "click Next", "wait 1");
		Assert.Equal("5", Text("Lock/Level"));
		// Buying a locked car directly is refused with a message naming the needed level.
		BuyButton.Instance.BuyForGold();
		Assert.Equal(W.LowLevelWindow, Top);
		Assert.Equal("You need level 5.", TopText);
		// The next car's premium button opens the rewards calendar instead, and the police car is
		// not bought.
		Play("key Escape", "wait 0.5", "click Next", "wait 1", "click BuyPremium", "wait 0.5");
		Assert.Equal(W.RewardsCalendar, Top);
		Assert.False(DataModel.Inventory.IsCarInInventory("CarPolice"));

		Player.Level = 2;
		// At level 2 with 5000 gold, buying the Bolt leaves 2000.
		Player.Gold = 5000;
		// The list centres on the previewed car (the police car), so the Bolt is two steps on.
		Play("key Escape", "wait 0.5", "click Cars", "wait 1", "click Next", "click Next", "wait 1", "click BuyGold", "wait 0.5");
		Assert.Equal(2000, (int)Player.Gold);
		Assert.True(DataModel.Inventory.IsCarInInventory("CarBolt"));
		Assert.Equal("CarBolt", Car.id);
		Assert.Equal("carBuyClip", NGUITools.playedSounds.Last().name);
	}

	[Fact]
	public void J18_ADelayedPaintCountsDownAndIsInstalledWhenForced()
	{
		var folder = Boot();
		Player.PremiumGold = 20;
		Garage("Paint");
		// Cancels earlier notifications so that Single() sees only the one this delivery
		// schedules.
		LocalNotifications.CancelAll();
		Play("click Next", "click Next", "wait 1", "click BuyPremium", "wait 1");
		// 20 premium minus the 10 the gold paint costs; the paint then waits a minute before
		// delivery, and skipping costs 2.
		Assert.Equal(10, (int)Player.PremiumGold);
		Assert.Contains(Text("Delivery/Time"), new[] { "00:01:00", "00:00:59" });
		Assert.Equal("Skip for 2", Text("Skip/Label"));
		Assert.Equal("ColorRed", Car.GetIdInSlot(BuyableItemType.Color));
		Assert.Equal(Localization.Get("UpgradeCompletedKey"), LocalNotifications.Scheduled.Single().Text);
		// The delivery goes on after a restart.
		Boot(folder);
		Garage("Paint");
		Play("click Next", "click Next", "wait 1");
		// After the restart the delivery panel is still shown for the paint.
		Assert.True(Find("Cost/Delivery").activeSelf);
		Play("click Skip", "wait 1");
		// Skipping costs 2 of the remaining 10 premium and installs the gold paint at once.
		Assert.Equal(8, (int)Player.PremiumGold);
		Assert.Equal("ColorGold", Car.GetIdInSlot(BuyableItemType.Color));
		Assert.Equal("Installed", Text("InstallButton/Label"));
		Assert.Equal(Color.yellow, Body);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void UpgradesRaiseTheirLevelAndStatUpToTheLastAndWaitOrVideoInstalls()
	{
		Boot();
		Player.Gold = 5000;
		Garage("Upgrades");
		Play("click BuyGold", "wait 1");
		// Level 1 costs 250 and installs at once, raising health from 100 to 110.
		Assert.Equal(4750, (int)Player.Gold);
		Assert.Equal(110, Car.Health);
		Assert.Equal("Health 1", Text("BuyPanel/Title"));

		// Level 2 waits 30 s (told by a notification); once the time has passed the install button installs it.
		Play("click BuyGold", "wait 1");
		Assert.Contains(Text("Delivery/Time"), new[] { "00:00:30", "00:00:29" });
		Assert.InRange(LocalNotifications.Scheduled.Single().Seconds, 29, 30);
		Assert.Equal(110, Car.Health);
		// Setting installDate to now lets the 30-second wait count as over on the next update, so
		// the button turns to Install.
		Car.GetBoughtItem("HealthCarAstar").installDate = DateTime.Now;
		Play("wait 1");
		Assert.Equal("Install", Text("InstallButton/Label"));
		Play("click InstallButton", "wait 1");
		Assert.Equal(120, Car.Health);

		// The last level waits an hour; a watched video installs it, and then it stays at the top.
		Play("click BuyGold", "wait 1");
		Assert.Contains(Text("Delivery/Time"), new[] { "01:00:00", "00:59:59" });
		Play("click SkipVideo", "wait 1");
		Assert.Equal(130, Car.Health);
		Assert.Equal(3, Car.GetUpgradeLevel(BuyableItemType.Health));
		Assert.Equal("Health Max", Text("BuyPanel/Title"));
		// 5000 − 250 − 600 − 1500 = 2650 gold remain; at the top level the buy controls are
		// hidden.
		Assert.Equal(5000 - 250 - 600 - 1500, (int)Player.Gold);
		Assert.False(BuyButton.Instance.buyCostView.buyRoot.activeSelf);
	}

	[Fact]
	public void J19_BackClosesTheWindowThenRevertsThePreviewThenLeaves()
	{
		Boot();
		Garage("Paint");
		Play("click Next", "wait 1", "click BuyPremium", "wait 0.5");
		Assert.Equal(W.NotEnoughMoney, Top);
		// The first Back closes only the shortage window; the blue preview stays on the body.
		Play("click Back", "wait 0.5");
		Assert.Null(Top);
		Assert.Equal(Color.blue, Body);
		// The second Back reverts the preview to red and hides the garage, still within the car
		// shop scene.
		Play("click Back", "wait 1");
		Assert.Equal(Color.red, Body);
		Assert.False(One<TestShow>().isShowing);
		Assert.Equal(Constants.Scenes.CAR_SHOP, Application.loadedLevelName);
		// Back after a vinyl whose slot holds nothing reverts too.
		Play("click Vinyls", "wait 1", "click Back", "wait 1", "key Escape", "wait 2");
		Assert.Equal(Constants.Scenes.MENU, Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}
}
