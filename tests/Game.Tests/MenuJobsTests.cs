/*
 * Drives the game's boot, main menu and server calls through a frame-stepping host and asserts on
 * player data, label text, open windows and PlayerPrefs. The static helpers at the top read state
 * (labels, sliders, open window types, scene objects) or set it up: server ping files, rival
 * scores posted over HTTP, and a backdated fuel stamp in the save. Most tests call World.Boot,
 * which returns the save folder; a later World.Boot(folder) restarts on that folder to check what
 * a second start reads back. World.Play takes commands such as click, type, wait, set, pause and
 * resume, aimed at scene objects by path specs. Host.Errors collects exceptions, and several tests
 * end by asserting it empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Facebook.MiniJSON;
using UnityEngine;
using Xunit;
using MT = Constants.MissionType;

// Jobs J1-J10: boot and the main menu, played through the text host.
public class MenuJobsTests
{
	static PlayerInfo Info => DataModel.PlayerInfo;
	/// <summary>
	/// The cast throws InvalidCastException if DataModel.FuelManager holds another type, so every
	/// fuel assertion needs the F2PTimeManager.
	/// </summary>
	static F2PTimeManager Fuel => (F2PTimeManager)DataModel.FuelManager;
	/// <summary>
	/// Walks window slots 0 to GetCountCreated()-1, skips null slots and returns the type names in
	/// slot order, so assertions check both which windows are open and their stacking order.
	/// </summary>
	static string[] Open() => Enumerable.Range(0, ME.Windows.GetCountCreated()).Select(ME.Windows.GetWindow).Where(w => w != null).Select(w => w.GetWindowType().ToString()).ToArray();
	/// <summary>
	/// GetComponent gives null when the found object lacks T, so Text or Slider on such a spec
	/// fails with a NullReferenceException rather than a clean assertion.
	/// </summary>
	static T Get<T>(string spec) where T : Component => Program.Find(spec).GetComponent<T>();
	static string Text(string spec) => Get<UILabel>(spec).text;
	static float Slider(string spec) => Get<UISlider>(spec).value;
	static PlayerItem[] Rows(string grid) => Program.Find(grid).GetComponentsInChildren<PlayerItem>();
	/// <summary>
	/// Any exception from Program.Find, of any type, counts as absent; a spec that resolves without
	/// throwing counts as active.
	/// </summary>
	static bool Active(string spec) { try { Program.Find(spec); return true; } catch (Exception) { return false; } }

	// Back to the menu scene (its Start calls run again: ping, tops, name prompt).
	static void Menu() { Application.LoadLevel(Constants.Scenes.MENU); Host.Run(1); }

	// A random pick's race, without boosters.
	static void RandomRace() => World.Play("click RandomPick#1", "click SelectMissionWindow/Start", "click BoosterWindows/Start", "wait 4");

	// Queues server messages for the player, as lines "action<TAB>json".
	static void Ping(params string[] lines)
	{
		// CreateDirectory returns an existing folder unchanged, so repeated calls are harmless.
		var folder = Directory.CreateDirectory(Path.Combine(World.Server.DataFolder, "ping")).FullName;
		// WriteAllLines overwrites the player's file, so a second Ping replaces the queued
		// messages rather than adding to them.
		File.WriteAllLines(Path.Combine(folder, Info.UID + ".txt"), lines);
	}

	// Another player's highscore, sent to the server stand-in as the game sends its own.
	static void Rival(string uid, int score)
	{
		// The client is disposed when Rival returns; both posts block on .Result, so the rival's
		// score is stored before the test goes on.
		using var http = new HttpClient();
		string Post(string route, Dictionary<string, string> form) => http.PostAsync(World.Server.Address + "/api/" + route, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		// The token route answers with JSON holding a "token" string; the casts throw if the
		// answer has another shape.
		var token = (string)((Dictionary<string, object>)Json.Deserialize(Post("token", new Dictionary<string, string> { ["uid"] = uid })))["token"];
		// The signature is the MD5 of the UTF-8 text "token:salt" as hex; Convert.ToHexString
		// gives upper-case digits, hence ToLowerInvariant.
		var signature = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(token + ":" + GameServer.Server.Salt))).ToLowerInvariant();
		// The "data" JSON sets userName to the uid and cash to 7, which J8 finds again in the
		// leaderboard's cash column.
		Post("highscorePush", new Dictionary<string, string> { ["_token"] = token, ["_signature"] = signature, ["uid"] = uid, ["hsid"] = "race", ["highscore"] = score.ToString(),
			["data"] = Json.Serialize(new Dictionary<string, object> { ["userName"] = uid, ["cash"] = 7 }) });
	}

	// The fuel timestamp in the save, moved into the past (time spent away from the game).
	static void Away(int seconds)
	{
		// Reads the whole save JSON; the F2PTimeManager section must already exist or the cast and
		// indexer throw.
		var save = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString(Constants.Prefs.SAVE));
		((Dictionary<string, object>)save["F2PTimeManager"])["timeStamp"] = DateTime.Now.AddSeconds(-seconds).ToBinary();
		// Writes back the whole save; only the stamp changes, e.g. Away(1500) puts it 25 minutes
		// in the past for the next boot to count.
		PlayerPrefs.SetString(Constants.Prefs.SAVE, Json.Serialize(save));
	}

	[Fact]
	public void J1_BootLoadsThePlayerAndASecondStartReadsTheSave()
	{
		var folder = World.Boot();
		Assert.Equal(Constants.Scenes.MENU, Application.loadedLevelName);
		// A fresh player: name, 500 gold, level 1, car CarAstar and a full tank of 10.
		Assert.Equal(("Player", 500, 1, "CarAstar", 10, 10), (Info.PlayerName, (int)Info.Gold, Info.Level, DataModel.Inventory.CurrentCar.id, (int)Fuel.Value, (int)Fuel.Size));
		Assert.Equal(new[] { "Player", "1", "500", "1" }, new[] { "nameLabel", "levelLabel", "goldLabel", "carsLabel" }.Select(l => Text("Player/" + l)));
		Info.Gold += 250;
		Info.PremiumGold += 7;
		// Gold and premium changes show in the top bar at once, without reloading the scene.
		Assert.Equal(("750", "7"), (Text("Gold/goldLabel"), Text("Premium/label")));
		var uid = Info.UID;
		// Restarting on the same folder must read the save back rather than create a new player.
		World.Boot(folder);
		Assert.Equal((uid, 750, 7), (Info.UID, (int)Info.Gold, (int)Info.PremiumGold));
		// After the restart the profile panel shows the saved 750 as well, not the fresh default
		// of 500.
		Assert.Equal(("750", "750"), (Text("Player/goldLabel"), Text("Gold/goldLabel")));
		Assert.Empty(Host.Errors);
	}

	// The tip shown while Loading runs: the next one on each start, back to the first after the last; the menu follows after Loading's time (1 s).
	[Fact]
	public void TipsAdvanceOnEachStartAndWrapAndLoadingWaitsItsTime()
	{
		// All four starts share one folder, so the tip index stored there carries from one start
		// to the next.
		var folder = World.NewFolder();
		string Tip()
		{
			World.Fresh(folder);
			GameScenes.Register();
			Application.LoadLevel(Constants.Scenes.LOADING);
			// One frame lets Loading fill in the tip before the label is read.
			Host.Step(1 / 30f);
			return Text("Tip/label");
		}
		// Three tips over four starts: 1, 2, 3, then back to 1.
		Assert.Equal(new[] { "TipKey1", "TipKey2", "TipKey3", "TipKey1" }.Select(Localization.Get), Enumerable.Range(0, 4).Select(i => Tip()).ToArray());
		// About 0.93 s in (one frame plus 0.9 s) Loading is still showing; 0.3 s more passes its 1
		// s and the menu loads.
		Host.Run(0.9f);
		Assert.Equal(Constants.Scenes.LOADING, Application.loadedLevelName);
		Host.Run(0.3f);
		Assert.Equal(Constants.Scenes.MENU, Application.loadedLevelName);
	}

	[Fact]
	public void J2_ProfileNameIsKeptAndSaved()
	{
		var folder = World.Boot();
		World.Play("type Options/Name/Input Alice");
		Assert.Equal("Alice", Info.PlayerName);
		// Typing changes the name at once, but the profile is not marked sent until a later start.
		Assert.False(Info.IsProfileSent);
		World.Boot(folder);
		Assert.Equal(("Alice", "Alice"), (Info.PlayerName, Text("Player/nameLabel")));
		// The restart both keeps the new name and reports the profile as sent.
		Assert.True(Info.IsProfileSent);
	}

	[Fact]
	public void NamePromptOnlyForTheDefaultUnconfirmedNameAfterThreeRaces()
	{
		World.Boot();
		// The race count is a static field, so setting it and reloading the menu is enough to test
		// the threshold: 2 races show no prompt, 3 do.
		ChangePlayerName.racesCount = 2;
		Menu();
		Assert.Empty(Open());
		ChangePlayerName.racesCount = 3;
		Menu();
		Assert.Equal(new[] { "PlayerNameWindow" }, Open());
		World.Play("click PlayerNameWindow/Ok", "wait 1");
		// Confirming stores changeName = 1, after which the prompt stays away.
		Assert.Equal(1, PlayerPrefs.GetInt("changeName"));
		Menu();
		Assert.Empty(Open());
		PlayerPrefs.SetInt("changeName", 0);
		// With the flag reset but a name other than the default, the prompt still does not appear.
		Info.PlayerName = "Bob";
		Menu();
		Assert.Empty(Open());
	}

	[Fact]
	public void J3_OptionsAreSavedAndReachTheRace()
	{
		World.Boot();
		// From the defaults, two music steps down, one sound step down, one sensitivity step up
		// and HD on.
		World.Play("click MinusMusic", "click MinusMusic", "click MinusSound", "click Sensitivity/Plus", "click HD/Toggle");
		Assert.Equal(0.8f, Slider("musicSlider"), 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat(Constants.Prefs.MUSIC_VOLUME), 3);
		Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume, 3);
		Assert.Equal(0.9f, PlayerPrefs.GetFloat(Constants.Prefs.SOUND_VOLUME), 3);
		Assert.Equal(0.9f, NGUITools.soundVolume, 3);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("control_sensitivity"), 3);
		// HD on stores HDAndroid = 1, raises the shader LOD limit to 1200 and sets the shared
		// default flag.
		Assert.Equal((1, 1200, true), (PlayerPrefs.GetInt("HDAndroid"), Shader.globalMaximumLOD, Constants.Default.HDAndroid));
		World.Play("set Constants.Default.controllType KEYS", "set Constants.Default.GameCameraSettings FAR");
		RandomRace();
		Assert.True(KeysControll.instance.enabled);
		// Keyboard strength comes from sensitivity: 1 + 0.6 × 2.8 = 2.68.
		Assert.Equal(1 + 0.6f * 2.8f, KeysControll.instance.strength, 3);
		Assert.True(Active("KeysControls"));
		Assert.False(Active("WheelControls"));
		// The FAR camera setting gives a follow distance of 14.3.
		Assert.Equal(14.3f, Camera.main.GetComponent<CamSmoothFollow>().distance, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionsStayWithinTheirRangesAndThePlatformChoosesItsOptions()
	{
		World.Boot();
		// Twelve clicks each are more than enough to hit the ends: music stops at 1, sound at 0,
		// sensitivity at 1.
		for (int i = 0; i < 12; i++) World.Play("click PlusMusic", "click MinusSound", "click Sensitivity/Plus");
		Assert.Equal((1f, 0f, 1f), (Slider("musicSlider"), Slider("soundSlider"), Slider("Sensitivity/slider")));
		Assert.Equal((1f, 0f), (PlayerPrefs.GetFloat(Constants.Prefs.MUSIC_VOLUME), PlayerPrefs.GetFloat(Constants.Prefs.SOUND_VOLUME)));
		// Toggling twice turns HD off again: HDAndroid 0 and LOD 1000.
		World.Play("click HD/Toggle", "click HD/Toggle");
		Assert.Equal((0, 1000), (PlayerPrefs.GetInt("HDAndroid"), Shader.globalMaximumLOD));
		Assert.False(Active("IosOnly"));
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// Loading.LoadScene goes through the loading scene, so Host.Run(3) covers its time before
		// the menu is rebuilt for the iPhone platform.
		Loading.LoadScene(Constants.Scenes.MENU);
		Host.Run(3);
		Assert.True(Active("IosOnly"));
		// On iPhone the iOS-only options appear and the HD option is gone.
		Assert.False(Active("Options/HD"));
	}

	[Fact]
	public void J4_ARaceSpendsFuelAndPausingSchedulesTheFullTankNotice()
	{
		World.Boot();
		RandomRace();
		// One race uses one unit of fuel: 10 becomes 9.
		Assert.Equal(9, (int)Fuel.Value);
		// One unit refills in 600 s; the pattern allows a few seconds spent in the race.
		Assert.Matches(@"^(09:5\d|10:00)$", Fuel.RemainingTime("FuelFullKey"));
		World.Play("pause");
		var notice = LocalNotifications.Scheduled.Single();
		Assert.Equal(Localization.Get("FuelFullKey"), notice.Text);
		// Pausing with a tank not full schedules a single notice for when it fills, here about 600
		// s ahead.
		Assert.InRange(notice.Seconds, 590, 600);
		World.Play("resume");
	}

	[Fact]
	public void FuelEarnedAwayIsGrantedAndAnEmptyTankRefusesTheRace()
	{
		var folder = World.Boot();
		Fuel.Use(5);
		Away(1500);
		// 1500 s away at 600 s per unit: 5 + 2 = 7, with 300 s already counted towards the next
		// unit.
		World.Boot(folder);
		// 1500 s away: two picks, and 300 s already run towards the next one.
		Assert.Equal(7, (int)Fuel.Value);
		Assert.Matches("^0(5:00|4:59)$", Fuel.RemainingTime("FuelFullKey"));
		Away(100000);
		World.Boot(folder);
		// A very long absence fills the tank only up to its size of 10.
		Assert.Equal(10, (int)Fuel.Value);
		Fuel.Use(10);
		World.Play("click RandomPick#1", "click SelectMissionWindow/Start", "wait 3");
		// With an empty tank, Start opens NotEnoughFuel on top of the mission window instead of
		// loading a track.
		Assert.Equal(new[] { "SelectMissionWindow", "NotEnoughFuel" }, Open());
		Assert.Equal((0, Constants.Scenes.MENU), ((int)Fuel.Value, Application.loadedLevelName));
		Fuel.IncreaseSize();
		// IncreaseSize raises the size and also fills the tank: 11 of 11.
		Assert.Equal((11, 11), ((int)Fuel.Value, (int)Fuel.Size));
		// With a full tank, RemainingTime returns the localized text for the key instead of a
		// time.
		Assert.Equal(Localization.Get("FuelFullKey"), Fuel.RemainingTime("FuelFullKey"));
	}

	[Fact]
	public void J5_MapShowsTheStoryMissionAndRandomPicksThatComeAndGo()
	{
		World.Boot();
		var story = Get<MapPickElementMission>("MissionPick");
		// The story pick shows the current mission object itself, not a copy.
		Assert.Same(MissionManager.CurrentMission, story.pickRaceMode);
		Assert.Equal("Mission 1", Text("MissionPick/Info/Title"));
		var first = UnityEngine.Object.FindObjectsOfType<MapPickElementRandom>().Select(p => p.pickRaceMode).ToList();
		Assert.True(first.Count >= 2);
		int most = 0;
		for (int i = 0; i < 40; i++)
		{
			Host.Run(1);
			// Counts the most random picks in use at once over 40 s; the generator tops out at 5.
			most = Math.Max(most, PickGenerator.used.Count);
		}
		Assert.Equal(5, most);
		var now = UnityEngine.Object.FindObjectsOfType<MapPickElementRandom>();
		Assert.True(now.Length >= 2);
		// After 40 s none of the first random picks remain on the map.
		Assert.DoesNotContain(now, p => first.Contains(p.pickRaceMode));
		var chosen = Get<MapPickElementRandom>("RandomPick#1").pickRaceMode;
		World.Play("click RandomPick#1");
		// Clicking a random pick makes it the race's mission and opens SelectMissionWindow; the
		// story pick opens SelectMissionStory instead.
		Assert.Same(chosen, Race.pickRaceMode);
		Assert.Equal(new[] { "SelectMissionWindow" }, Open());
		World.Play("click SelectMissionWindow/Close", "wait 1", "click MissionPick");
		Assert.Same(story.pickRaceMode, Race.pickRaceMode);
		Assert.Equal(new[] { "SelectMissionStory" }, Open());
		// Random picks are titled with their mission type's text: a time trial from the designer.
		World.Play("click SelectMissionStory/Close", "wait 1", "click Designer", "click Settings/distanceToggle", "click Settings/timeTrial", "click EldenexSettings/Close", "wait 1");
		Menu();
		Assert.Equal("Time trial", Get<MapPickElementRandom>("RandomPick#1").TitleLabel.text);
	}

	[Fact]
	public void StoryMissionWithUnmetPrerequisitesListsWhatIsMissing()
	{
		World.Boot();
		// Moves on to mission 2, whose prerequisite is level 2.
		MissionManager.Instance.IncreaseMission(MissionManager.CurrentMission);
		Menu();
		Assert.Equal("Mission 2", Text("MissionPick/Info/Title"));
		World.Play("click MissionPick");
		Assert.Equal(new[] { "PrerequisitesWindow" }, Open());
		Assert.Equal("Level 2", Text("PrerequisitesWindow/textLabel"));
		World.Play("click PrerequisitesWindow/Close", "wait 1");
		Info.Level = 2;
		// No menu reload is needed: raising the level takes effect at the next click.
		World.Play("click MissionPick");
		Assert.Equal(new[] { "SelectMissionStory" }, Open());
		World.Play("click SelectMissionStory/Close", "wait 1");
		MissionManager.Instance.IncreaseMission(MissionManager.CurrentMission);
		Info.Level = 3;
		Menu();
		World.Play("click MissionPick");
		// At level 3 with mission 3, only the unmet prerequisites are listed, each after a
		// newline: a tier 2 car and engine 1.
		Assert.Equal("\nTier 2 car needed\n" + Localization.Get(Constants.Translations.KeyForItemType(BuyableItemType.Engine)) + " 1", Text("PrerequisitesWindow/textLabel"));
	}

	[Fact]
	public void RandomPicksFollowTheMissionTables()
	{
		World.Boot();
		// 300 random picks check the tables' ranges, since each pick is random.
		for (int i = 0; i < 300; i++)
		{
			var pick = PickRaceMode.CreateRandom();
			Assert.InRange(pick.difficultyStars, 1, 5);
			var goals = pick.userAction.Select(a => a.category).ToList();
			if (pick.missionType == MT.Distance)
			{
				var row = TimeTrialSettings.Instance.GetDistanceData(pick.raceColor, pick.difficultyStars);
				// The 1e-4 margin absorbs float rounding at the row's ends.
				Assert.InRange(pick.kilometers, row.minDistance - 1e-4f, row.maxDistance + 1e-4f);
				Assert.Equal(2, goals.Distinct().Count());
				// Distance picks get two different goal types, and no Combo goal when their row
				// has no bonus.
				if (row.bonus == 0) Assert.DoesNotContain(UserActionCategory.Combo, goals);
			}
			else
			{
				Assert.Equal(MT.TimeTrial, pick.missionType);
				// Any pick that is not a distance race must be a time trial of 39 to 139 s with a
				// single goal.
				Assert.InRange(pick.time, 39, 139);
				Assert.Single(goals);
			}
			Assert.DoesNotContain(UserActionCategory.BuyCar, goals);
		}
	}

	[Fact]
	public void J6_StartingARaceSpendsFuelAppliesBoostersAndLoadsTheTrackAfterADelay()
	{
		World.Boot();
		World.Play("click MissionPick", "click SelectMissionStory/Start");
		Assert.Equal("BoosterWindows", Open().Last());
		World.Play("click HealthBooster", "click BoosterWindows/Start");
		// Fuel is spent when Start is clicked, before the track loads.
		Assert.Equal(9, (int)Fuel.Value);
		Host.Run(0.5f);
		// The track is not loaded half a second in; by 3 s it is the map for the mission's track.
		Assert.Equal(Constants.Scenes.MENU, Application.loadedLevelName);
		Host.Run(2.5f);
		Assert.Equal(RaceManager.MapForResult(MissionManager.CurrentMission.track), Application.loadedLevelName);
		Assert.Same(MissionManager.CurrentMission, Race.pickRaceMode);
		Assert.Equal(200f, (float)DataModel.RaceManager.CurrentRace.Health);
		// The health booster applies only to the race: the player's own healthBonus stays 1.
		Assert.Equal(1f, Info.raceCombos.healthBonus);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoostersMultiplyTheCombosCopiedFromThePlayerOnce()
	{
		World.Boot();
		// Sets the player's gold bonus to 2 before the race.
		Info.raceCombos.Multiply(BoosterType.Money);
		World.Play("click RandomPick#1", "click SelectMissionWindow/Start", "click MoneyBooster", "click MoneyBooster", "click BoosterWindows/Start", "wait 4");
		// The race copies 2 from the player and the booster doubles it once to 4; the second click
		// does not make it 8.
		Assert.Equal((4f, 1f, 1f), (Race.raceCombos.goldBonus, Race.raceCombos.pointsBonus, Race.raceCombos.healthBonus));
		// The player's own combos are left at 2.
		Assert.Equal(2f, Info.raceCombos.goldBonus);
	}

	[Fact]
	public void J7_DesignerSettingsAreKeptAndADesignerRaceStarts()
	{
		World.Boot();
		World.Play("click Designer", "click distance/Plus", "click copsStars/Minus", "click trafficDensity/Plus", "click Settings/cops");
		Assert.Equal(("2.5", "0", "50"), (Text("distance/Value"), Text("copsStars/Value"), Text("trafficDensity/Value")));
		World.Play("click EldenexSettings/Close", "wait 1");
		// Saved as semicolon-separated fields with a trailing separator: distance, a 60 this test
		// leaves alone, cops stars, traffic density, traffic speed and the cops flag.
		Assert.Equal("2.5;60;0;50;50;True;", PlayerPrefs.GetString("EldenexSettings"));
		var made = PickRaceMode.createdRandom;
		// Closing the designer also builds the designer mission from these settings.
		Assert.Equal((MT.Distance, 2.5f, 50f, true), (made.missionType, made.kilometers, made.trafficDensity, made.copsEnabled));
		World.Play("click Designer");
		Assert.Equal("2.5", Text("distance/Value"));
		Assert.True(Get<UIToggle>("Settings/cops").value);
		// Saved traffic values with a fraction are restored too.
		World.Play("click EldenexSettings/Close", "wait 1");
		// The fourth and fifth fields are density and speed, so 45.5 and 52.5 test fractional
		// values.
		PlayerPrefs.SetString("EldenexSettings", "2.5;60;0;45.5;52.5;True;");
		World.Play("click Designer");
		Assert.Equal(("45.5", "52.5"), (Text("trafficDensity/Value"), Text("trafficSpeed/Value")));
		World.Play("click EldenexSettings/Close", "wait 1", "click DesignerRace", "click NearMissCount/Plus", "click EldenexActions/Close", "wait 1");
		// Near misses go from 5 to 6; the actions are stored in a string of their own.
		Assert.Equal("6;5;5;", PlayerPrefs.GetString("EldenexSettingsAction"));
		World.Play("click DesignerRace");
		Assert.Equal("6", Text("NearMissCount/Value"));
		World.Play("type Go/time 90", "type Go/distance 3", "click Go", "wait 3");
		// Go starts the race with the typed time and distance and spends one unit of fuel.
		Assert.Equal((90, 3f, 9), (EldenexParametersInfo.info.time, EldenexParametersInfo.info.distance, (int)Fuel.Value));
		// Any of the maps for results 2 to 5 is accepted.
		Assert.Contains(Application.loadedLevelName, Enumerable.Range(2, 4).Select(RaceManager.MapForResult));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DesignerRaceRefusesAFieldThatIsNotANumberAndResetClears()
	{
		World.Boot();
		World.Play("click DesignerRace", "type Go/time 1.5", "click Go", "wait 3");
		// A time of "1.5" fails to parse and records a FormatException; no fuel is spent and the
		// menu stays.
		Assert.IsType<FormatException>(Host.Errors.Single());
		Assert.Equal((10, Constants.Scenes.MENU), ((int)Fuel.Value, Application.loadedLevelName));
		World.Play("click EldenexActions/Reset");
		// Reset clears the stored parameters to null.
		Assert.Null(EldenexParametersInfo.info);
	}

	[Fact]
	public void J8_LeaderboardListsServerScoresAndColoursThePlayer()
	{
		World.Boot();
		Rival("rival-" + Guid.NewGuid().ToString("N"), 1000);
		bool? pushed = null;
		// The player's push goes through the game client; the callback's true result confirms the
		// server stored it.
		GameServerClient.PushHighscore("race", 2000000000, DataModel.PersonalizationManager.UserInformation, r => pushed = r);
		Host.Run(0.5f);
		Assert.True(pushed);
		World.Play("click Tops/LoginAndLoad", "wait 1");
		var rows = Rows("Tops/grid");
		// The player is first with 2000000000, and the cash column shows the player's 500 gold.
		Assert.Equal(("1.", "Player", "2000000000", "500"), (rows[0].numberLabel.text, rows[0].nameLabel.text, rows[0].pointsLabel.text, rows[0].cashLabel.text));
		Assert.Equal(Color.yellow, rows[0].nameLabel.color);
		Assert.All(rows.Skip(1), r => Assert.NotEqual(Color.yellow, r.nameLabel.color));
		// The rival's row shows the cash of 7 sent in its data.
		Assert.Contains(rows, r => r.nameLabel.text.StartsWith("rival-") && r.cashLabel.text == "7");
		World.Play("click Buttons/Statistics", "wait 1");
		Assert.Equal("Player", Rows("Statistics/grid")[0].nameLabel.text);
		// Switching to Statistics lists the player first and opens no window.
		Assert.Empty(Open());
	}

	[Fact]
	public void LeaderboardShowsFiftyRowsAndAppendsAnUnrankedPlayer()
	{
		World.Boot();
		// 55 rival scores above a billion fill the board.
		for (int i = 0; i < 55; i++) Rival("top-" + Guid.NewGuid().ToString("N"), 1000000000 + i);
		Menu();
		var rows = Rows("Tops/grid");
		// The board shows 50 rows, then appends the player as row 51, numbered "51." and marked in
		// yellow.
		Assert.Equal(51, rows.Length);
		Assert.Equal(("51.", "Player"), (rows[50].numberLabel.text, rows[50].nameLabel.text));
		Assert.Equal(Color.yellow, rows[50].nameLabel.color);
		Assert.All(rows.Take(50), r => Assert.NotEqual(Color.yellow, r.nameLabel.color));
	}

	[Fact]
	public void J9_CloudSaveRegistersOnceAndLoadGivesThePayloadBack()
	{
		// Maps the "127." address prefix to the code TL, so a boot against the local server gets
		// that country.
		File.WriteAllText(Path.Combine(World.Server.DataFolder, "countries.txt"), "127.|Testland|TL|Town\n");
		World.Boot();
		// A first start registers the player, who is not an old user, and sends the profile.
		Assert.Equal((true, false, "TL", true), (Info.IsRegistered, DataModel.oldUserOnServer, Info.Country, Info.IsProfileSent));
		// The server ranks the player among the facebook ids only through the profile it was sent.
		string board = null;
		GameServerClient.PushHighscore("race", 5, "{}", r => HTTPClient.LoadFBHighscores(new List<string> { "fbId" }, b => board = b.value));
		Host.Run(0.5f);
		// The board for the given id list ranks the player, so the pushed score was found through
		// the sent profile.
		Assert.NotEqual(0L, Convert.ToInt64(((Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(board))["highscore"])["rank"]));
		Info.Gold += 1;
		World.Play("click SaveCloud", "wait 0.5");
		string loaded = null;
		GameServerClient.Load(r => loaded = r.value);
		Host.Run(0.5f);
		// The loaded answer holds the save as a JSON string in "payload", so it is parsed twice.
		var save = (Dictionary<string, object>)Json.Deserialize((string)((Dictionary<string, object>)Json.Deserialize(loaded))["payload"]);
		var player = (Dictionary<string, object>)save["PlayerInfo"];
		// The cloud copy has the player's uid and the 501 gold from just before saving.
		Assert.Equal((Info.UID, 501L), ((string)player["uid"], Convert.ToInt64(player["gold"])));
	}

	// Offline first start: nothing registers, the tops show the error dialog, saving fails; once the server answers the player registers.
	[Fact]
	public void OfflineStartFailsQuietlyAndRegistersOnceTheServerAnswers()
	{
		World.Fresh();
		// Port 9 on the local host gets no answer, so every server call fails.
		HTTPClient.Server = "http://127.0.0.1:9";
		GameScenes.Register();
		Application.LoadLevel(Constants.Scenes.LOADING);
		Host.Run(3);
		Assert.Equal(Constants.Scenes.MENU, Application.loadedLevelName);
		Assert.Equal((false, false), (Info.IsRegistered, Info.IsProfileSent));
		// The boot still reaches the menu; the only window is the tops error dialog.
		Assert.Equal(new[] { "OkWindow" }, Open());
		bool? saved = null;
		GameServerClient.Save("{}", r => saved = r);
		Host.Run(0.5f);
		// Saving fails, and the failed attempt leaves neither registration nor the registering
		// flag set.
		Assert.Equal((false, false, false), (saved, Info.IsRegistered, DataModel.isRegistering));
		HTTPClient.Server = World.Server.Address;
		bool? first = null, second = null;
		GameServerClient.Register(r => first = r);
		GameServerClient.Register(r => second = r);
		Host.Run(0.5f);
		// Two Register calls at once: the first succeeds, the second is refused while it runs.
		Assert.Equal((true, false, true), (first, second, Info.IsRegistered));
		GameServerClient.Save("{}", r => saved = r);
		Host.Run(0.5f);
		Assert.True(saved);
	}

	[Fact]
	public void J10_ServerMessagesCreditRewardsAndShowTheFirst()
	{
		World.Boot();
		// Queues 150 cash with a reason and 5 premium for the next menu start.
		Ping("money\t{\"value\":150,\"reason\":\"gift\"}", "premium\t{\"value\":5}");
		Menu();
		Assert.Equal((650, 5), ((int)Info.Gold, (int)Info.PremiumGold));
		// The credit is written to the save at once, not only to memory.
		Assert.Equal(650L, Convert.ToInt64(DataModel.LoadSection("PlayerInfo")["gold"]));
		Assert.Equal(("650", "5"), (Text("Gold/goldLabel"), Text("Premium/label")));
		Assert.Equal(new[] { "RewardWindow" }, Open());
		// The reward window shows the first message: 150, its reason and the Cash image.
		Assert.Equal(("150", "gift", "Cash"), (Text("Reward/label"), Text("Reward/reasonLabel"), Get<UITexture>("Reward/moneySprite").mainTexture.name));
		// The one reward left in the list is the premium one.
		Assert.True(PromocodeManager.rewards.Single().isPremium);
	}

	[Fact]
	public void UnknownAndMalformedServerMessagesChangeNothing()
	{
		World.Boot();
		// An unknown action and malformed JSON are skipped; only the premium message counts.
		Ping("car\t{\"value\":99}", "premium\t{\"value\":5}", "money\t{oops");
		Menu();
		Assert.Equal((500, 5), ((int)Info.Gold, (int)Info.PremiumGold));
		// A message with no reason shows an empty reason label and the Gold image.
		Assert.Equal(("5", "", "Gold"), (Text("Reward/label"), Text("Reward/reasonLabel"), Get<UITexture>("Reward/moneySprite").mainTexture.name));
		World.Play("click RewardWindow/Close", "wait 1");
		Menu();
		// After closing, a second menu start credits nothing again and opens no window.
		Assert.Equal((500, 5), ((int)Info.Gold, (int)Info.PremiumGold));
		Assert.Empty(Open());
	}
}
