using System;
using System.Collections.Generic;
using System.Linq;
using Constants;
using UnityEngine;
using Xunit;

// Jobs J20-J28: a race driven through the host's race scene, its HUD, cops, pause, crash, finish, scene effects and the window framework.
public class RaceJobsTests
{
	static void Play(params string[] commands) => World.Play(commands);
	static GameObject Find(string spec) => Program.Find(spec);
	static Race Now => DataModel.RaceManager.CurrentRace;
	static int Gold => DataModel.PlayerInfo.Gold;
	static T Get<T>(string spec) where T : Component => Find(spec).GetComponent<T>();
	static string Text(string spec) => Get<UILabel>(spec).text;
	static bool Shown(string spec) => Host.Roots.Any(r => r.GetComponentsInChildren<Transform>().Any(t => t.gameObject.activeInHierarchy && t.name == spec));
	static List<string> Open() => Enumerable.Range(0, ME.Windows.GetCountCreated()).Select(ME.Windows.GetWindow).Where(w => w != null).Select(w => w.GetWindowType().ToString()).ToList();

	// World.Fresh starts the race counts that open menu windows and the combo anew.
	static void Boot() => World.Boot();

	// The player's way into a race: the story pick, its start, the booster window's start; the race loads after the one-second delay.
	// mode stands for the pick the player clicked.
	static Race Drive(PickRaceMode mode = null)
	{
		Boot();
		return Start(mode);
	}

	static Race Start(PickRaceMode mode = null)
	{
		Await(Scenes.MENU);
		Play("wait 0.5", "click MissionPick");
		if (mode != null) Race.pickRaceMode = mode;
		Play("click SelectMissionStory/Start", "click BoosterWindows/Start");
		Await(Scenes.RACE_CITY_DAY);
		Assert.Equal(RaceState.Playing, Now.Status);
		return Now;
	}

	static void Await(string scene)
	{
		for (int i = 0; i < 300 && Application.loadedLevelName != scene; i++) Host.Step(1 / 30f);
		Play("frame 2");
	}

	static PickRaceMode Mode(MissionType type, float km, float time = 0, bool cops = false, int pursuit = 0, bool star = false, int difficulty = 1, RaceColor color = RaceColor.Green, params UserAction[] goals) => new PickRaceMode
	{
		missionType = type, kilometers = km, time = time, copsEnabled = cops, pursuitLevel = pursuit, starMission = star, difficultyStars = difficulty, raceColor = color,
		track = RaceMap.CityDay, trafficSpeed = 30, trafficDensity = 20, revTrafficSpeed = 25, revTrafficDensity = 15, prerequisite = new MissionPrerequsite(), userAction = goals.ToList()
	};

	static UserAction Goal(UserActionCategory category, int requirement) => new UserAction { id = "Goal" + category, category = category, type = UserActionCheckerType.SumOneRace, requirement = requirement };

	// Keys steer through a tween, space drift-brakes and gas is automatic; the car moves, distance, points and lane time grow and the speedometer turns.
	[Fact]
	public void J20_DriveWithKeys()
	{
		Boot();
		Play("set Constants.Default.controllType KEYS");
		var race = Start();
		var car = LocalPlayer.instance.motor.control;
		Play("wait 3");
		Assert.Equal(1.5f, car.currentSpeed, 2);
		// Speed 1.5 (45 m/s) covers 1.5 × 0.03 = 0.045 km a second.
		float before = race.Distance;
		Play("wait 1");
		Assert.Equal(0.045f, race.Distance - before, 2);
		Assert.Equal((float)race.Distance, float.Parse(Text("Mission/Distance").Split('/')[0]), 1);
		Assert.EndsWith("/0.50", Text("Mission/Distance"));
		// The car starts in its own lane, 14.5 from the left verge: no lane time.
		Assert.True(race.Points > 30 && race.TimeOnSpeed > 1);
		Assert.Equal(0f, race.TimeOnLane);
		Assert.False(Shown("OpposingLane"));
		// Speed 1.5: 478 - 233 * (1.5² / 2) / 1.9 = 340 degrees.
		Assert.Equal(340f, Get<Transform>("Speedometer").eulerAngles.z, 0);

		// The default sensitivity 0.5 steers up to 1 + 0.5 · 2.8 = 2.4, reached in the one-second tween.
		Play("keydown RightArrow", "wait 0.5");
		Assert.True(car.transform.eulerAngles.y > 5);
		Play("wait 0.5");
		Assert.Equal(2.4f, LocalPlayer.instance.userInput.SteerInput, 2);
		Play("keyup RightArrow", "wait 2.1");
		Assert.Equal(0f, LocalPlayer.instance.userInput.SteerInput, 3);
		Play("press Left", "wait 1");
		Assert.Equal(-2.4f, LocalPlayer.instance.userInput.SteerInput, 2);
		Play("release Left", "wait 2.1");
		Assert.Equal(0f, LocalPlayer.instance.userInput.SteerInput, 3);
		Play("keydown Space", "frame");
		Assert.Equal(1f, LocalPlayer.instance.userInput.DriftBrakesInput);
		Play("keyup Space", "frame");
		Assert.Equal(0f, LocalPlayer.instance.userInput.DriftBrakesInput);
		Assert.Empty(Host.Errors);
	}

	// Nitro drains one unit a second and is refused once empty; the brake pedal slows the car; lane time grows only within 5 of the left verge;
	// a car 22.5 from a verge is off the road and moved back in steps of 7; a car below -3 is put back on the road, its speed lost.
	[Fact]
	public void PedalsNitroLanesAndLeavingTheRoad()
	{
		Drive(Mode(MissionType.Distance, 5));
		var car = LocalPlayer.instance.motor.control;
		var input = LocalPlayer.instance.userInput;
		Play("press Gas", "wait 3.5");
		Assert.Equal(1f, input.GasInput);
		Assert.Equal("gas_on", Get<UISprite>("Gas/sprite").spriteName);
		Assert.Equal(1.5f, car.currentSpeed, 2);

		var race = Now;
		car.transform.position = new Vector3(-12, 0.5f, 300);
		Play("wait 1");
		Assert.True(Shown("OpposingLane"));
		Assert.Equal(1f, race.TimeOnLane, 1);
		Assert.Equal(race.TimeOnLane, float.Parse(Text("OpposingLane/Time")), 1);
		float lane = race.TimeOnLane;
		car.transform.position = new Vector3(0, 0.5f, 300);
		Play("wait 1");
		Assert.False(Shown("OpposingLane"));
		Assert.Equal(lane, race.TimeOnLane);
		foreach (var (off, back) in new[] { (20f, 6f), (-30f, -9f) })
		{
			car.transform.position = new Vector3(off, 0.5f, 300);
			Play("frame 3");
			Assert.Equal(back, car.transform.position.x, 0);
		}

		Assert.Equal(5f, (float)DataModel.Inventory.CurrentCar.Nitro);
		Play("press Nitro", "wait 2.5");
		Assert.True(input.NitroInput && car.GetComponent<CarSound>().nitroPlaying);
		Assert.Equal(0.5f, Get<UISprite>("Nitro/Bar").fillAmount, 1);
		Assert.True(car.currentSpeed > 1.6f);
		Play("wait 2.6");
		Assert.False(input.NitroInput);
		Assert.False(car.GetComponent<CarSound>().nitroPlaying);
		Play("release Nitro", "press Nitro", "frame");
		Assert.False(input.NitroInput);

		Play("wait 2", "press Brake", "wait 1");
		Assert.Equal("brake_on", Get<UISprite>("Brake/sprite").spriteName);
		Assert.InRange(car.currentSpeed, 0.3f, 0.7f);
		Play("release Brake", "frame");
		Assert.Equal(0f, input.BrakesInput);

		car.transform.position = new Vector3(2, -5, 300);
		Play("frame");
		Assert.Equal(0.5f, car.transform.position.y, 3);
		Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
		Assert.Empty(Host.Errors);
	}

	static string[] Texts(string name) => Enumerable.Range(1, 3).Select(i => Text(name + i + "/Label")).ToArray();

	// Each near miss raises the combo and pays clamp(combo/20 · rank · 15, 1, 300) and five points a coin, shown on free labels.
	[Fact]
	public void J21_NearMisses()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		Play("nearmiss 3");
		Assert.Equal("COMBO x3!", Text("Combo/label"));
		Assert.Equal(1f, Get<UILabel>("Combo/label").alpha);
		Assert.Equal(new[] { "NEARMISS! [ffffff]x1", "NEARMISS! [fff77b]x2", "NEARMISS! [fff000]x3" }, Texts("NearMiss"));
		// Rank 1: 0.75 and 1.5 floor to 0 and 1, so 1 + 1, then 2.25 gives 2.
		Assert.Equal(new[] { "+1", "+1", "+2" }, Texts("Coins"));
		Assert.Equal(3, (int)race.nearMissCombos);
		Assert.Equal(4, (int)race.NearMissMoney);
		Assert.Equal(20f, race.Points, 0);
		// Each pop-up fades out in its clip's second, and the next near miss takes the freed label: red from combo 8.
		Play("nearmiss 30");
		Assert.Equal(new[] { "NEARMISS! [ff0000]x31", "NEARMISS! [ff0000]x32", "NEARMISS! [ff0000]x33" }, Texts("NearMiss"));
		Assert.Empty(Host.Errors);
	}

	// The bar drains and breaks the combo, the next near miss starts at 1; from combo 10 the bar drains twice as fast; the money is capped at 300;
	// with every label shown a near miss shows nothing new; a paused race counts no near miss.
	[Fact]
	public void ComboBreaksAndMoneyIsCapped()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		Play("nearmiss 4", "wait 0.3");
		Assert.Equal(0f, Get<UILabel>("Combo/label").alpha);
		Assert.Equal(new[] { "NEARMISS! [ffffff]x1", "NEARMISS! [fff77b]x2", "NEARMISS! [fff000]x3" }, Texts("NearMiss"));
		Play("nearmiss");
		Assert.Equal("COMBO x1!", Text("Combo/label"));
		Assert.Equal(1 - 5 / 30f, Get<UISlider>("Combo/slider").value, 2);
		Play("nearmiss 9");
		Assert.Equal(1 - 10 / 30f, Get<UISlider>("Combo/slider").value, 2);

		int money = race.NearMissMoney;
		race.RegisterNearMiss(1000);
		Assert.Equal(money + 300, (int)race.NearMissMoney);
		Play("press Pause", "nearmiss");
		Assert.Equal(money + 300, (int)race.NearMissMoney);
		Assert.Equal(15, (int)race.nearMissCombos);
	}

	// A distance mission sets its traffic, shows d/total, finishes at the target with three stars; the finish window comes a second later.
	// The race's points add up to the 5000 points achievement, and a combo of 10 or more reaches its achievement.
	[Fact]
	public void J22_DistanceMission()
	{
		Boot();
		Play("click Achievements");
		var race = Start();
		var traffic = TrafficGenerator.instance;
		Assert.Equal(new[] { 50f, 40f, 40f, 30f }, new[] { traffic.TrafficSpeed, traffic.TrafficDensity, traffic.ReversedTrafficSpeed, traffic.ReversedTrafficDensity });
		Assert.Equal("0.00/0.50", Text("Mission/Distance"));
		Play("nearmiss 11");
		Assert.Equal(new[] { "Combo10" }, Social.Achievements.Keys);
		Play("nearmiss 50");
		Assert.True(race.Points > 5000);
		Assert.Contains("Points5000", Social.Achievements.Keys);
		Assert.False(Shown("Timer"));
		Finish();
		Assert.Equal("0.50/0.50", Text("Mission/Distance"));
		Assert.Equal(Color.green, Get<UILabel>("Mission/Distance").color);
		Assert.Equal(1f, Get<UISlider>("Distance/Bar").value);
		Assert.Equal(3, RaceMode.Stars);
		Assert.Equal(0.3f, Time.timeScale);
		Play("wait 0.5");
		Assert.Empty(Open());
		Play("wait 0.6");
		Assert.Contains("FinishGame", Open());
		Assert.Empty(Host.Errors);
	}

	// A time trial counts down while the race runs, not while paused; out of time it fails: no stars, red labels, "FAILED"; restart runs it again for one fuel.
	[Fact]
	public void TimeTrialRunsOutAndRestarts()
	{
		var race = Drive(Mode(MissionType.TimeTrial | MissionType.Distance, 5, 3));
		Assert.Equal("00:03", Text("Timer/TimerLabel"));
		Play("wait 1");
		Assert.Equal("00:02", Text("Timer/TimerLabel"));
		Play("press Pause", "wait 2");
		Assert.Equal("00:02", Text("Timer/TimerLabel"));
		Play("click Resume", "wait 2.5");
		Assert.Equal(RaceState.Finished, race.Status);
		Assert.Equal("00:00", Text("Timer/TimerLabel"));
		Assert.Equal(Color.red, Get<UILabel>("Timer/TimerLabel").color);
		Assert.Equal(0, RaceMode.Stars);
		Play("wait 1.5");
		Assert.Contains("FinishGame", Open());
		Assert.Equal("FAILED", Text("Result/title"));

		Play("click FinishGame/Restart", "click BoosterIngameWindow/Start");
		Await(Scenes.LOADING);
		Await(Scenes.RACE_CITY_DAY);
		Assert.NotSame(race, Now);
		Assert.Equal(RaceState.Playing, Now.Status);
		Assert.Equal("00:03", Text("Timer/TimerLabel"));
		Assert.Equal(8, (int)((F2PTimeManager)DataModel.FuelManager).Value);
	}

	// Stars: the distance gives one, an unfailed timer one, each done goal one (three at most); a done goal pops up "Mission completed!" for 3 s.
	// The next race of the same mission starts with its goals active again.
	[Fact]
	public void StarsFollowGoals()
	{
		var mode = Mode(MissionType.Distance, 0.05f, goals: Goal(UserActionCategory.NearMiss, 2));
		Drive(mode);
		Play("nearmiss 2");
		var popup = Get<AchievementWindow>("Achievement");
		Assert.True(popup.achievementShowable.showed);
		Assert.Equal("Mission completed!", popup.titleLabel.text);
		Play("wait 3.1");
		Assert.False(popup.achievementShowable.showed);
		Assert.Equal(0, RaceMode.Stars);
		Finish();
		Assert.Equal(3, RaceMode.Stars);

		Play("wait 1.5", "click FinishGame/Exit");
		Start(mode);
		Play("nearmiss 1");
		Finish();
		Assert.Equal(2, RaceMode.Stars);
		Assert.Empty(Host.Errors);
	}

	static void Finish()
	{
		Play("press Gas");
		for (int i = 0; i < 900 && Now.Status == RaceState.Playing; i++) Play("frame");
		Assert.Equal(RaceState.Finished, Now.Status);
	}

	// Cops: the stars bar shows the pursuit level in fifths and flickers for 3 s; hitting the player starts the chase (siren, arrow pointing at the cop,
	// the follow camera pulled back); a side hit only sparks; a head-on hit wrecks the cop, hides the arrow and brings the camera back.
	[Fact]
	public void J23_Cops()
	{
		Drive(Mode(MissionType.Distance, 5, cops: true, pursuit: 3));
		var bar = Get<UISlider>("CopStars/starsSlider");
		Assert.Equal(0.6f, bar.value, 3);
		var alphas = new HashSet<float>();
		for (int i = 0; i < 60; i++) { Play("frame"); alphas.Add(bar.alpha); }
		Assert.Equal(new HashSet<float> { 0f, 1f }, alphas);
		Play("wait 1.5");
		Assert.Equal(1f, bar.alpha);

		var cop = Get<CopBotAi>("Cop");
		Play("collide Cop Car");
		Assert.Equal(CopBotAi.Mode.PURSUIT, cop.copMode);
		Assert.True(cop.siren.isPlaying && TrafficGenerator.instance.currentPursuitCop == cop && Shown("CopArrow"));
		Play("wait 1.6");
		Assert.Equal((14f, 8f), (CamSmoothFollow.instance.distance, CamSmoothFollow.instance.height));
		// The cop is 15.3 m away: the arrow is 1.3 - 0.7 · (15.3 - 7) / 23 = 1.05 wide.
		float d = (cop.transform.position - Find("CopArrow").transform.position).magnitude;
		Assert.Equal(1.3f - 0.7f * (d - 7) / 23, Find("CopArrow/Arrow").transform.localScale.x, 2);

		var fx = cop.GetComponent<CopCollide>().carvisual;
		Play("collide Cop TrafficSide");
		Assert.True(fx.sparksEffect.isPlaying);
		Assert.Equal(new Vector3(4, 0, -15), fx.sparksEffect.transform.position);
		Assert.Equal(CopBotAi.Mode.PURSUIT, cop.copMode);
		Play("collide Cop Traffic");
		Assert.Equal(CopBotAi.Mode.DESTROYED, cop.copMode);
		Assert.True(cop.GetComponent<CopCollide>().WreckAudio.isPlaying && fx.crashEffect.isPlaying && !Shown("CopArrow") && TrafficGenerator.instance.currentPursuitCop == null);
		Play("wait 1.1");
		Assert.Equal(9.3f, CamSmoothFollow.instance.distance, 2);
		Assert.Empty(Host.Errors);
	}

	// A hit wrecks a cop whose velocity turned around or that spins over 5 rad/s; the road border scrapes (sparks by relative speed, no bounce) until contact ends.
	[Fact]
	public void CopWreckRulesAndScraping()
	{
		Drive(Mode(MissionType.Distance, 5, cops: true, pursuit: 1));
		var cop = Find("Cop");
		var copy = (GameObject)UnityEngine.Object.Instantiate(cop);
		Play("frame");
		var scrape = cop.GetComponent<CopCollide>().carvisual.sparksStayEffect;
		Play("collide Cop#1 RoadBorder enter");
		Assert.True(scrape.gameObject.activeSelf && scrape.isPlaying && cop.GetComponent<CopCollide>().ScratchBodyAudio.isPlaying);
		var body = cop.GetComponent<Rigidbody>();
		body.velocity = new Vector3(0, 10, 20);
		Play("collide Cop#1 RoadBorder stay");
		Assert.Equal(500 / 30f, scrape.emissionRate, 2);
		Assert.Equal(0f, body.velocity.y);
		Play("collide Cop#1 RoadBorder exit");
		Assert.False(scrape.isPlaying || cop.GetComponent<CopCollide>().ScratchBodyAudio.isPlaying);
		body.velocity = new Vector3(0, 0, 10);
		Play("frame");
		body.velocity = new Vector3(0, 0, -10);
		Play("collide Cop#1 TrafficSide");
		Assert.Equal(CopBotAi.Mode.DESTROYED, cop.GetComponent<CopBotAi>().copMode);

		copy.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 6, 0);
		Play("collide Cop#2 TrafficSide");
		Assert.Equal(CopBotAi.Mode.DESTROYED, copy.GetComponent<CopBotAi>().copMode);

		Assert.Empty(Host.Errors);
	}

	// The pause button and Escape pause the race (time stops, pause window) and resume it.
	[Fact]
	public void J24_Pause()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		Play("press Pause");
		Assert.Equal((RaceState.Paused, 0f, "GamePause"), (race.Status, Time.timeScale, Open().Single()));
		Play("click Resume", "wait 0.4");
		Assert.Equal((RaceState.Playing, 1f, 0), (race.Status, Time.timeScale, Open().Count));
		Play("key Escape");
		Assert.Equal((RaceState.Paused, 0f, "GamePause"), (race.Status, Time.timeScale, Open().Single()));
		Play("key Escape", "wait 0.4");
		Assert.Equal((RaceState.Playing, 1f, 0), (race.Status, Time.timeScale, Open().Count));
		Assert.Empty(Host.Errors);
	}

	// A crashed race takes no pause; Escape then opens the finish window. The test keys open the pause (3) and finish (2) windows.
	[Fact]
	public void PauseAfterCrashAndTestKeys()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		Play("key Alpha3");
		Assert.Equal(new[] { "GamePause" }, Open());
		Play("click Resume", "wait 0.4", "crash", "press Pause");
		Assert.Equal((RaceState.Killed, 1f, 0), (race.Status, Time.timeScale, Open().Count));
		Play("key Escape");
		Assert.Equal(new[] { "FinishGame" }, Open());
		Assert.Equal(RaceState.Finished, race.Status);
		Play("key Alpha2");
		Assert.Equal(new[] { "FinishGame", "FinishGame" }, Open());
	}

	static bool Offered => new[] { "ReviveGold", "ReviveVideo", "ReviveFree" }.All(Shown);

	// Health at 0 kills the race and offers the revive (cracked glass and blood); a gold revive costs 500, without the gold the player is told;
	// a watched video revives for free; health comes back and the race goes on.
	[Fact]
	public void J25_CrashAndRevive()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		Play("crash 40");
		Assert.Equal(60f, race.Health);
		Play("crash");
		Assert.Equal(RaceState.Killed, race.Status);
		Assert.True(Offered);
		Assert.True(Get<UITexture>("Glass").enabled && Get<UITexture>("Blood").enabled);
		Play("click ReviveGold");
		Assert.Equal((RaceState.Playing, 100f, 0), (race.Status, race.Health, Gold));
		Assert.False(Offered || Get<UITexture>("Glass").enabled);

		Play("crash", "click ReviveGold");
		Assert.Equal(RaceState.Killed, race.Status);
		Assert.Equal(new[] { "NotEnoughMoneyOneButton" }, Open());
		Play("click ReviveVideo");
		Assert.Equal((RaceState.Playing, 100f, 0), (race.Status, race.Health, Gold));
		Assert.Empty(Host.Errors);
	}

	// Gold revives cost 500, 1000, 1500, three at most: the fourth crash opens the finish window, as does the end of the 30 s offer.
	[Fact]
	public void ReviveCostsLimitAndCountdown()
	{
		var race = Drive(Mode(MissionType.Distance, 5));
		DataModel.PlayerInfo.Gold = 5000;
		foreach (var left in new[] { 4500, 3500, 2000 })
		{
			Play("crash", "click ReviveGold");
			Assert.Equal(left, Gold);
		}
		Play("crash");
		Assert.False(Offered);
		Assert.Equal(new[] { "FinishGame" }, Open());

		Drive(Mode(MissionType.Distance, 5));
		Play("crash", "click ReviveFree");
		Assert.Equal(RaceState.Playing, Now.Status);
		Assert.Equal(500, Gold);
		Play("crash", "wait 15");
		Assert.Equal(0.5f, Get<UISlider>("ReviveGold/slider").value, 1);
		Play("wait 15.1");
		Assert.False(Offered);
		Assert.Equal(new[] { "FinishGame" }, Open());
	}

	static string[] Rows() => Find("FinishGame").GetComponentsInChildren<ScrollItemPropertyView>().Select(v => v.captionLabel.text + " " + v.valueLabel.text + (v.moneyGO.activeSelf ? " " + v.moneyLabel.text : "")).ToArray();

	// The finish window of a three-star story mission: the race is finished once and its gold credited, the rows list what it paid,
	// the mission pays its reward and the next mission comes up; the totals count up; Exit leaves for the menu.
	[Fact]
	public void J26_FinishStoryMission()
	{
		var race = Drive();
		Finish();
		Play("wait 1.1");
		Assert.Equal(new[] { "FinishGame", "GoldForLevelUpWindow" }, Open());
		Assert.Equal(new[] { $"Distance {race.Distance:F2} {race.DistanceMoney}", $"Time at high speed {race.TimeOnSpeed:F2} {race.TimeOnSpeedMoney}",
			$"Oncoming lane {race.TimeOnLane:F2} {race.TimeOnLaneMoney}", "Near misses 0 0", "Prestige +10%" }, Rows());
		Assert.Equal(race.DistanceMoney + race.TimeOnSpeedMoney + race.TimeOnLaneMoney, (int)race.Gold);
		Assert.Equal(500 + race.Gold + 500, Gold);
		Assert.Equal(5, (int)DataModel.PlayerInfo.PremiumGold);
		Assert.Same(MissionManager.Instance.missions[1], MissionManager.CurrentMission);
		Assert.Equal(new[] { "Mission completed!", "500", "5" }, new[] { "titleLabel", "goldLabel", "premiumLabel" }.Select(l => Text("Amount/" + l)));
		Assert.Equal("FINISHED", Text("Result/title"));
		Assert.False(Shown("Stars") || Shown("Restart"));
		Play("wait 0.6");
		Assert.Equal(new[] { race.Gold.ToString(), ((int)race.PointsWithBonus).ToString() }, new[] { Text("Totals/Gold/label"), Text("Totals/Points/label") });

		Play("click FinishGame/Exit");
		Assert.Equal(Scenes.RACE_CITY_DAY, Application.loadedLevelName);
		// The reward window on top takes the input until it is gone (its hide runs in the finish's slowed time).
		Play("tap GoldForLevelUpWindow/Close", "wait 1.1", "click FinishGame/Exit", "wait 2");
		Assert.Equal(Scenes.MENU, Application.loadedLevelName);
		Assert.Empty(Open());
		Assert.Equal(1000 + race.Gold, Gold);
		Assert.Equal("Mission 2", Text("MissionPick/Info/Title"));

		// The tutorial after a story mission is a race of its own: it finishes with its rows and pays no mission reward.
		int gold = Gold;
		Play("click Tutorial", "wait 2", "crash", "key Escape", "wait 1.1");
		Assert.Equal(new[] { "FinishGame" }, Open());
		Assert.Equal("FINISHED", Text("Result/title"));
		Assert.StartsWith("Distance ", Rows()[0]);
		Assert.Equal(gold + Now.Gold + 150, Gold);
		Assert.Equal(5, (int)DataModel.PlayerInfo.PremiumGold);
		Assert.Empty(Host.Errors);
	}

	// Outside story missions the stars pay the race numbers (gold and experience of tier, difficulty and stars), one star shows a second,
	// the experience raises the level (premium reward, level-up effect), a jump over several thresholds gains one level, set halfway into it;
	// a watched video doubles gold and points.
	[Fact]
	public void StarsExperienceLevelsAndDoubling()
	{
		var race = Drive(Mode(MissionType.Distance, 0.05f));
		Finish();
		Play("wait 1.1");
		// Green tier, difficulty 1, three stars: 50 · 3 + 10 gold and 60 · 3 + 10 experience.
		Assert.Equal("Stars 3 160", Rows().Last());
		Assert.Equal(500 + race.Gold + 160, Gold);
		Assert.Equal(190, DataModel.PlayerInfo.Exp);
		var stars = Find("FinishGame").GetComponentsInChildren<UISprite>().Where(x => x.name.StartsWith("Star")).ToArray();
		Play("wait 1.1");
		Assert.Equal(new[] { "Star", "StarEmpty", "StarEmpty" }, stars.Select(x => x.spriteName));
		Assert.Equal(1, DataModel.PlayerInfo.Level);
		Play("wait 3");
		Assert.All(stars, x => Assert.Equal("Star", x.spriteName));
		Assert.Equal(2, DataModel.PlayerInfo.Level);
		Assert.Equal(3, (int)DataModel.PlayerInfo.PremiumGold);
		Assert.Equal("2", Text("LevelUp/levelLabel"));
		Assert.True(Shown("LevelUpVfx"));
		Assert.Equal(new[] { "Level", "0", "3" }, new[] { "titleLabel", "goldLabel", "premiumLabel" }.Select(l => Text("Amount/" + l)));

		int gold = Gold, raceGold = race.Gold, points = (int)race.PointsWithBonus;
		Play("tap GoldForLevelUpWindow/Close", "wait 1.1", "click DoublePoints", "wait 0.6");
		Assert.Equal(gold + raceGold, Gold);
		Assert.Equal((2 * raceGold).ToString(), Text("Totals/Gold/label").Split(' ')[0]);
		Assert.InRange(int.Parse(Text("Totals/Points/label")), 2 * points, 2 * points + 1);
		Assert.Equal(new[] { "Extra gold +100%", "Extra points +100%" }, Rows().TakeLast(2));
		Assert.False(Shown("DoublePoints"));

		// Red tier, difficulty 5: 590 experience takes 190 past both 250 and 450; one level is gained, experience set to 350.
		Play("click FinishGame/Exit");
		Start(Mode(MissionType.Distance, 0.05f, difficulty: 5, color: RaceColor.Red));
		Finish();
		Play("wait 6");
		Assert.Equal((3, 350), (DataModel.PlayerInfo.Level, DataModel.PlayerInfo.Exp));
		// At the last level of the table more experience gains no level and pays no reward.
		int premium = DataModel.PlayerInfo.PremiumGold;
		DataModel.PlayerInfo.Level = 10;
		DataModel.PlayerInfo.AddExp(4000 - DataModel.PlayerInfo.Exp);
		DataModel.PlayerInfo.AddExp(100);
		Assert.Equal((10, premium), (DataModel.PlayerInfo.Level, (int)DataModel.PlayerInfo.PremiumGold));
		Assert.Empty(Host.Errors);
	}

	static float Angle(string spec, Func<Vector3, float> axis) => axis(Find(spec).transform.eulerAngles);
	static float Turned(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

	// The race scene's per-frame components: scenery turns (scaled time, the fan in real time), faces the camera, moves, animates its materials,
	// switches itself off after its time and keeps its layer; its sound follows the master and drive-sounds volumes; the minimap fills the HUD
	// area between its corners; the cameras follow and look at the car; the camera button cycles the fixed cameras; the car rights itself;
	// the brake hint shows from the second race and fades out; a crash shows the glass and blood.
	[Fact]
	public void J27_RaceCamerasAndEffects()
	{
		Boot();
		// 16:9 screen: the map takes the 16:9 scale.
		Assert.Equal(new Vector3(0.71f, 0.71f, 1), Find("Map").transform.localScale);
		Play("click MinusSound");
		Start(Mode(MissionType.Distance, 5));
		var ambience = Get<AudioSource>("Ambience");
		Assert.Equal(0.9f, ambience.volume, 3);
		MasterAudio.GrabBusByName("DriveSounds").volume = 0.5f;
		Play("frame 2");
		MasterAudio.GrabBusByName("DriveSounds").volume = 1;
		Assert.Equal(0.45f, ambience.volume, 3);
		Assert.False(Shown("UseBrakes"));
		Play("press Gas", "wait 1");
		float mill = Angle("Windmill", v => v.y), fan = Angle("Fan", v => v.z), cloud = Find("Cloud").transform.position.x;
		Play("wait 1.5");
		Assert.Equal(135f, Turned(mill, Angle("Windmill", v => v.y)), 0);
		Assert.Equal(-90f, Turned(fan, Angle("Fan", v => v.z)), 0);
		Assert.Equal(1.5f, Find("Cloud").transform.position.x - cloud, 1);
		Play("press Pause");
		mill = Angle("Windmill", v => v.y);
		fan = Angle("Fan", v => v.z);
		var board = Find("Billboard").transform;
		board.position = Camera.main.transform.position + Vector3.right * 10;
		Play("wait 0.5");
		Assert.Equal(mill, Angle("Windmill", v => v.y), 1);
		Assert.Equal(90f, Turned(fan, Angle("Fan", v => v.z)), 0);
		Assert.Equal(new Vector3(0, 270, 0), board.eulerAngles);
		Play("click Resume", "wait 0.5");

		var map = Get<Camera>("MiniMap");
		Assert.Equal("(x:0.33, y:0.60, width:0.11, height:0.10)", map.rect.ToString());
		Assert.Equal(0.1f, map.orthographicSize, 3);
		var mirror = Get<Renderer>("Mirror").material;
		float mix = mirror.GetFloat("_NomralMix");
		Assert.InRange(mix, 0.5f, 1f);
		Play("frame");
		Assert.NotEqual(mix, mirror.GetFloat("_NomralMix"));
		var water = Get<Renderer>("Water").material;
		Assert.InRange(water.mainTextureScale.x, 0.5f, 1f);
		Assert.Equal((1 - water.mainTextureScale.x) / 2, water.mainTextureOffset.x, 3);
		var road = Get<WetRoadManaget>("Road");
		float wet = road.mats[0].GetFloat("_WetPower"), sky = road.mats[0].GetFloat("_Sky_power");
		Assert.Equal(Mathf.Clamp01(0.2f + 1 - 2 * sky), wet, 3);
		Assert.Equal(1 - 2 * sky <= 0.9f, road.fxCamera.isActive);
		Assert.False(Shown("StartBanner") || Shown("Smoke"));
		var barrier = Find("Barrier");
		Assert.Equal(LayerMask.NameToLayer("RoadBorder"), barrier.layer);
		barrier.layer = 0;
		Play("frame");
		Assert.Equal(LayerMask.NameToLayer("RoadBorder"), barrier.layer);

		var car = Find("Car").transform;
		Assert.Equal(Find("Car/lookAtPoint").transform.position, Find("HoodCamera").transform.position);
		var chase = Find("ChaseCamera").transform;
		Assert.Equal(car.position + Vector3.up * 2 - chase.forward * 10, chase.position);
		Play("wait 2");
		var tv = Find("TvCamera").transform;
		Assert.True(Vector3.Dot(tv.forward, (car.position - tv.position).normalized) > 0.98f);

		var fixedCams = new[] { Get<Camera>("BumperCamera"), Get<Camera>("RoofCamera") };
		Assert.Equal(new[] { true, false }, fixedCams.Select(c => c.enabled));
		foreach (var expected in new[] { new[] { false, true }, new[] { false, false }, new[] { true, false } })
		{
			Play("click NextCamera");
			Assert.Equal(expected, fixedCams.Select(c => c.enabled));
		}
		var body = Get<Rigidbody>("Car");
		car.Rotate(0, 0, 30);
		body.angularVelocity = Vector3.zero;
		Play("frame");
		Assert.True(Vector3.Dot(body.angularVelocity, car.forward) < 0);

		Play("press Pause", "click GamePause/Restart", "click BoosterIngameWindow/Start");
		Await(Scenes.LOADING);
		Await(Scenes.RACE_CITY_DAY);
		Assert.True(Shown("UseBrakes"));
		Play("wait 3.5");
		Assert.Equal(0.5f, Get<UISprite>("UseBrakes").alpha, 1);
		Play("wait 4");
		Assert.False(Shown("UseBrakes"));
		Play("crash");
		Assert.True(Get<UITexture>("Glass").enabled && Get<UITexture>("Blood").enabled);
		Assert.Empty(Host.Errors);
	}

	static Window Top => ME.Windows.GetLastWindow();

	// Windows open from their prefab at the next depth and z, titled by the header module; the window below takes no UI events until the top one is gone;
	// the camera-rect animation zooms the window in; the close button and a tap on the background hide them.
	[Fact]
	public void J28_Windows()
	{
		Boot();
		Play("click Buttons/Store");
		var store = Top;
		Assert.Equal(new[] { "ChooseStoreWindow" }, Open());
		Assert.Equal("Store", Text("ChooseStoreWindow/root/Header/header"));
		Play("wait 0.4");
		Assert.Equal(1f, store.camera.orthographicSize, 2);
		Play("click ChooseStoreWindow/Goldstore");
		var gold = Top;
		Assert.Equal(new[] { "ChooseStoreWindow", "GoldstoreWindow" }, Open());
		Assert.Equal(store.camera.depth + 0.5f, gold.camera.depth);
		Assert.Equal(store.transform.position.z + 100, gold.transform.position.z);
		Assert.False(store.uiCamera.enabled);
		Play("click ChooseStoreWindow/PremiumStore");
		Assert.Equal(new[] { "ChooseStoreWindow", "GoldstoreWindow" }, Open());
		Play("tap GoldstoreWindow/Close");
		Assert.Equal(new[] { "ChooseStoreWindow" }, Open());
		Assert.False(store.uiCamera.enabled);
		Play("wait 0.4");
		Assert.True(store.uiCamera.enabled && gold == null);
		Play("click ChooseStoreWindow/PremiumStore");
		Assert.Equal(new[] { "ChooseStoreWindow", "PremiumStoreWindow" }, Open());
		Play("tap PremiumStoreWindow/Close", "wait 0.4", "tap ChooseStoreWindow/root/Background", "wait 0.4");
		Assert.Empty(Open());
		Assert.True(store == null);
		Assert.Empty(Host.Errors);
	}

	// Timed windows hide themselves after their time (the blank module initialised with its window); Hide(delay) waits; prompts call back; the message box, error, level and prerequisite windows
	// show their texts; the waiter swaps its loading window for the dialog; post-effect windows blur or grey out what lies beneath; "Later" hides the top window.
	[Fact]
	public void WindowTimingPromptsAndTexts()
	{
		Boot();
		var timed = ME.Windows.Show(ME.Windows.WindowType.NoUpdatesAreAvailable);
		Assert.Same(timed, timed.GetModule("All").GetWindow());
		Play("wait 3.2");
		Assert.True(timed != null);
		Play("wait 0.5");
		Assert.True(timed == null);

		var later = ME.Windows.Show(ME.Windows.WindowType.OkWindow);
		later.Hide(1);
		Play("wait 1.2");
		Assert.True(later != null);
		Play("wait 0.2");
		Assert.True(later == null);

		// A prompt over a window takes the UI events from it until the prompt is gone.
		var under = ME.Windows.Show(ME.Windows.WindowType.OkWindow);
		var answers = new List<string>();
		var prompt = ME.Windows.ShowPrompt(ME.Windows.WindowType.ExitWindow, w => answers.Add("yes " + w.GetWindowType()), w => answers.Add("no"));
		Assert.False(under.uiCamera.enabled);
		prompt.GetEvent(EventHandlerType.BUTTON_YES).Raise();
		prompt.GetEvent(EventHandlerType.BUTTON_NO).Raise();
		Assert.Equal(new[] { "yes ExitWindow", "no" }, answers);
		Play("click ExitWindow/No", "wait 0.4");
		Assert.True(under.uiCamera.enabled);
		Play("tap OkWindow/Ok", "wait 0.4");
		Assert.Empty(Open());

		ME.Windows.Show(ME.Windows.WindowType.OkWindow, new MessageBox.WindowsTexts { Caption = "Hello", Text = "World", CloseButtonText = "Fine" });
		Assert.Equal(new[] { "Hello", "World", "Fine" }, new[] { "OkWindow/Caption", "OkWindow/Text", "OkWindow/Ok/Label" }.Select(Text));
		Play("wait 0.4");
		var gray = Find("GrayFirst").GetComponent<GrayscaleEffect>();
		Assert.True(gray.enabled);
		Assert.Equal(Top.camera.depth - 0.25f, gray.camera.depth);
		Play("tap OkWindow/Ok", "wait 0.4");

		WindowError.ShowNoLevel(5);
		Assert.Equal(new[] { "Level", "You need level 5." }, new[] { "captionLabel", "textLabel" }.Select(l => Text("LowLevelWindow/" + l)));
		Play("wait 0.4", "tap LowLevelWindow/Close", "wait 0.4");
		WindowError.ShowPrerequisites(new MissionPrerequsite { level = 3, carRank = 2 });
		Assert.Equal(new[] { "Needed", "Level 3\nTier 2 car needed" }, new[] { "captionLabel", "textLabel" }.Select(l => Text("PrerequisitesWindow/" + l)));
		Play("wait 0.4", "tap PrerequisitesWindow/Close", "wait 0.4");

		GUIWaiter.Instance.ShowLoading();
		Assert.Equal(new[] { "WaitWindow" }, Open());
		GUIWaiter.Instance.ShowDialog();
		Assert.Equal(new[] { "OkWindow" }, Open());
		Play("wait 0.4", "tap OkWindow/Ok", "wait 0.4");

		Play("click RateUs", "wait 0.4", "click Later", "wait 0.4");
		Assert.Empty(Open());
		ME.Windows.Show(ME.Windows.WindowType.GamePause);
		Play("wait 0.4");
		var blur = Find("BlurFirst").GetComponent<Blur>();
		Assert.True(blur.enabled);
		Assert.Equal(3f, blur.blurSize, 2);
		Assert.Equal(Top.camera.depth - 0.25f, blur.camera.depth);
		Assert.Empty(Host.Errors);
	}
}
