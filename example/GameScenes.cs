// The game's scenes (no scene files here): a builder for each scene the game loads, registered with the engine host together with every prefab.
using System.Collections.Generic;
using System.Linq;
using ObreDor.Social;
using UnityEngine;
using static Kit;

public static class GameScenes
{
	/// <summary>
	/// Scene name used only for the network race, which builds Race(true).
	/// </summary>
	public const string Network = "network_level";
	/// <summary>
	/// Prefabs built once in Register and handed to the Menu scene's pick generator and tops lists.
	/// </summary>
	static GameObject randomPick, missionPick, topRow;

	// Every scene and prefab; a test calls this and then Application.LoadLevel("Loading").
	public static void Register()
	{
		// Catalogue.Register fills Catalogue.Ids and registers the item prefabs. The Loading
		// builder later copies that list into GarageManager.
		Catalogue.Register();
		WindowPrefabs.Register();
		// Built here, before any scene, because Menu's PickGenerator takes these prefabs from the
		// static fields.
		randomPick = Pick<MapPickElementRandom>("RandomPick");
		missionPick = Pick<MapPickElementMission>("MissionPick");
		topRow = Prefab("TopRow", r => { r.AddComponent<UIWidget>(); Add<PlayerItem>(r); });
		Host.RegisterScene(Constants.Scenes.LOADING, Loading);
		Host.RegisterScene(Constants.Scenes.MENU, Menu);
		Host.RegisterScene(Constants.Scenes.CAR_SHOP, Garage);
		// Six race maps (RaceManager.MapForResult for 0 to 5) plus the tutorial all build the
		// offline race.
		foreach (var race in Enumerable.Range(0, 6).Select(RaceManager.MapForResult).Append(Constants.Scenes.RACE_TUTORIAL)) Host.RegisterScene(race, () => Race(false));
		Host.RegisterScene(Network, () => Race(true));
	}

	static GameObject Pick<P>(string name) where P : MapPickElement => Prefab(name, g => Add<P>(g, p =>
	{
		// The pick's own sprite plays its clips; "pickDown" frees the pick's point when it ends.
		p.meSprite = g.AddComponent<UISprite>();
		var clips = g.AddComponent<Animation>();
		clips.AddClip(new AnimationClip { name = "pickUp", length = 0.5f }, "pickUp");
		// Both events fire at 0.5, the clip's last moment.
		clips.AddClip(new AnimationClip { name = "pickDown", length = 0.5f, events = { new AnimationEvent { time = 0.5f, functionName = "deReregisterPoint" }, new AnimationEvent { time = 0.5f, functionName = "Despawn" } } }, "pickDown");
		// Receives the clip's "Despawn" event and returns the pick to the "PicksPool" pool that
		// PoolManager holds.
		g.AddComponent<PickClip>();
		// The info panel has its own Animation, separate from the pick's pickUp/pickDown clips.
		p.ContainerWidget = Add<UIWidget>(g, "Info", w => w.gameObject.AddComponent<Animation>());
		p.TitleLabel = Label(p.ContainerWidget.gameObject, "Title");
		p.DescriptionLabel = Label(p.ContainerWidget.gameObject, "Description");
		// Five difficulty marks, Mark1 to Mark5, in order.
		p.DifficultyLine = Add<MissionDifficultyLine>(g, "Difficulty", d => d.marks = Enumerable.Range(1, 5).Select(i => Add<UISprite>(d.gameObject, "Mark" + i)).ToArray());
	}));

	/// <summary>
	/// Pass on = false for cameras that another component switches on later.
	/// </summary>
	static Camera Cam(GameObject parent, string name, bool on = true) { var c = Go(name, parent).AddComponent<Camera>(); c.enabled = on; return c; }
	/// <summary>
	/// The "MainCamera" tag is what Unity's Camera.main looks for.
	/// </summary>
	static Camera MainCamera(float y, float z) { var g = Go("Main Camera"); g.tag = "MainCamera"; g.transform.position = new Vector3(0, y, z); return g.AddComponent<Camera>(); }
	static CarVisuals Visuals(GameObject car) { var v = car.AddComponent<CarVisuals>(); v.crashEffect = Fx(car, "Crash"); v.sparksEffect = Fx(car, "Sparks"); v.sparksStayEffect = Fx(car, "Scrape"); return v; }
	/// <summary>
	/// A two-key curve. For example, Curve(2, 1, 0.5f) goes from 1 at time 0 to 0.5 at time 2.
	/// </summary>
	static AnimationCurve Curve(float end, float from, float to) => new AnimationCurve(new Keyframe(0, from), new Keyframe(end, to));

	// Boot: the tip, the loader and the kept game object with the save, catalogue, tables, windows and services.
	static void Loading()
	{
		// Sets the target only while it is null, so a scene already chosen by the caller is kept
		// and a plain boot continues to Menu.
		global::Loading.sceneName ??= Constants.Scenes.MENU;
		Add<TipsLoading>(Go("UI"), "Tip", t => t.tipsKeys = new List<string> { "TipKey1", "TipKey2", "TipKey3" });
		Go("Loader").AddComponent<global::Loading>();
		var game = Go("Game");
		Add<DataModel>(game, d => d.raceNumbers = Catalogue.RaceNumbers());
		// Set reaches the field by reflection, including non-public ones, so it works where there
		// is no public field to assign.
		Add<UserActionsManager>(game, u => Set(u, "userActions", Catalogue.Achievements()));
		// ToList copies the ids, so the manager's list is a separate list from Catalogue.Ids.
		Add<GarageManager>(game, m => m.buyableItems = Catalogue.Ids.ToList());
		Add<MissionManager>(game, m => m.missions = Catalogue.Missions());
		Add<LevelManager>(game, l => Set(l, "levels", Catalogue.Levels()));
		// Table(true) gives each row a flat 60 seconds, while Table(false) gives 60 + 10 ×
		// difficulty, so difficulty 3 gets 90.
		Add<TimeTrialSettings>(game, t => { t.timeTrials = Catalogue.Table(true); t.distances = Catalogue.Table(false); t.additionalMission = Catalogue.Extra(); });
		// These services only need to exist on the kept object and get no wiring here.
		foreach (var t in new[] { typeof(Loom), typeof(LaikaConfig), typeof(ParseServer), typeof(GUIWaiter), typeof(GarageItemsObserver), typeof(DevToDevPaymentVerificationListener), typeof(DevToDevTimeVerificationListener) })
			game.AddComponent(t);
		// The tweener is added to the same Game object that holds the windows component.
		Add<ME.Windows>(game, w => { w.typesStrings = WindowPrefabs.Paths; w.windowAnimations = WindowPrefabs.Animations; w.tweener = game.AddComponent<ME.Tweener>(); });
		var popup = Go("Achievement", game);
		// The popup's Showable gets "PopupShown" and "PopupHidden" children to move between.
		Add<AchievementWindow>(popup, a => a.achievementShowable = Show(popup, "Popup"));
	}

	static void Menu()
	{
		// The camera stands at (0, 0, -10) and faces the menu's UI.
		MainCamera(0, -10);
		var menu = Go("Menu");
		foreach (var t in new[] { typeof(DelayAction), typeof(PingManager), typeof(MainMenuBackButton), typeof(ChangePlayerName), typeof(JoinGroupShower), typeof(VipWindowController) })
			menu.AddComponent(t);
		var ui = Go("UI");
		Add<PlayerView>(ui, "Player");
		Add<MoneyObserver>(ui, "Gold");
		Add<PremiumMoneyObserver>(ui, "Premium");

		var map = Go("Map", ui);
		map.AddComponent<SpawnPicksScaler>();
		// The SpawnPool object that holds the map's picks.
		Go("PicksPool").AddComponent<SpawnPool>();
		// Six spawn points in two rows of three. x = i % 3 × 1.2 − 1.2 gives −1.2, 0, 1.2, and y =
		// i / 3 × 0.6 gives 0, then 0.6. For example, Point5 (i = 4) sits at (0, 0.6).
		var points = Enumerable.Range(0, 6).Select(i => Go("Point" + (i + 1), map, i % 3 * 1.2f - 1.2f, i / 3 * 0.6f).transform).ToArray();
		Add<PickGenerator>(map, p => { p.missions = Catalogue.Descriptions(); p.randomPickPrefab = randomPick; p.missionPickPrefab = missionPick; p.pointsCloud = points; });

		var buttons = Go("Buttons", ui);
		Add<LoadLevelOnClick>(buttons, "Garage", l => l.levelName = Constants.Scenes.CAR_SHOP);
		// Each button opens the named window type when clicked.
		foreach (var (name, type) in new[] { ("Store", ME.Windows.WindowType.ChooseStoreWindow), ("Multiplayer", ME.Windows.WindowType.SelectModeNetwork),
			("Designer", ME.Windows.WindowType.EldenexSettings), ("DesignerRace", ME.Windows.WindowType.EldenexActions), ("RateUs", ME.Windows.WindowType.RateUs) })
			Add<ShowWindowOnClick>(buttons, name, s => s.windowType = type);
		// These buttons do their work through the component type alone.
		foreach (var (name, type) in new[] { ("Rate", typeof(ButtonRate)), ("Mail", typeof(SendMailButton)), ("Tutorial", typeof(ButtonShowTutorial)), ("Quit", typeof(ApplicationQuit)),
			("SaveCloud", typeof(ButtonSaveCloud)), ("NewCars", typeof(DownloadNewAssets)), ("NeverAsk", typeof(ButtonShowNever)) })
			Go(name, buttons).AddComponent(type);
		Add<OpenUrlOnClick>(buttons, "Site", o => o.urlString = "https://studio.example");
		// Two SocialLoginButton variants: one opens achievements, the other hides once the player
		// is logged in.
		Add<SocialLoginButton>(buttons, "Achievements", s => s.openAchievements = true);
		Add<SocialLoginButton>(buttons, "PlayLogin", s => s.hideIfLogined = true);
		var hint = Go("SignInHint", buttons);
		Label(hint, "Label", "Sign in to keep your achievements");
		hint.AddComponent<HideIfLoginedToSocial>();
		// Marked for IPhonePlayer with on set to true.
		Add<PlatformEnabler>(Label(buttons, "IosOnly", "iOS only").gameObject, p => { p.platform = RuntimePlatform.IPhonePlayer; p.on = true; });
		var store = Go("Store", ui);
		// Each pack is told its store key and its price type.
		Add<CoinsBuyButton>(store, "GoldPack", b => { b.key = "gold"; b.priceType = PriceType.gold; });
		Add<CoinsBuyButton>(store, "PremiumPack", b => { b.key = "premium"; b.priceType = PriceType.premium; });
		Add<CoinsBuyButton>(store, "BiggerTank", b => { b.key = Constants.Android.TANKAGE_COST; b.priceType = PriceType.other; });

		var options = Go("Options", ui);
		var music = Add<MusicOptions>(options, "Music").gameObject;
		// Substring(7) strips "OnClick", so "OnClickMinusMusic" becomes a button named
		// "MinusMusic". Each button sends its full method name to the Music object through Wire's
		// SendMessage.
		foreach (var m in new[] { "OnClickMinusMusic", "OnClickPlusMusic", "OnClickMinusSound", "OnClickPlusSound" }) Button(music, m.Substring(7), music, m);
		var sense = Add<SensitivityOptions>(options, "Sensitivity").gameObject;
		Button(sense, "Minus", sense, "OnClickMinus");
		Button(sense, "Plus", sense, "OnClickPlus");
		// The HD toggle reports to its own object with "OnToggleReplay", and that same object is
		// the one it hides.
		Add<HDAndroidQualityOptions>(options, "HD", h => { h.objectToHide = h.gameObject; h.toggle = Add<UIToggle>(h.gameObject, "Toggle", t => { t.eventReceiver = h.gameObject; t.functionName = "OnToggleReplay"; }); });
		Add<InputChangeName>(options, "Name", n => n.input = Add<UIInput>(n.gameObject, "Input", i => { i.functionName = "SubmitFinished"; i.eventReceiver = n.gameObject; }));
		Add<OptionsFB>(options, "Social", o =>
		{
			o.defaultAvatar = Art("Avatar");
			// SocialNetworkManager.CurrentSocial is read when the button is clicked, not when the
			// scene is built.
			o.logInButton = Button(o.gameObject, "LogIn", () => SocialNetworkManager.CurrentSocial.Login());
			o.logOutButton = Button(o.gameObject, "LogOut", () => SocialNetworkManager.CurrentSocial.Logout());
		});
		Add<SocialUpdateName>(options, "SocialName");

		var tops = Go("Tops", ui);
		// Statistics starts inactive. The fake Statistics button at the end enables it and
		// disables Tops.
		var stats = Go("Statistics", ui, active: false);
		// Tops and Statistics share the TopRow prefab and both mark the player's row in yellow.
		Add<TopsLoader>(tops, t => { t.scrollView = Scroll(tops); t.prefab = topRow; t.playerTopColor = Color.yellow; });
		Add<RaceStatisticsWindow>(stats, t => { t.scrollView = Scroll(stats); t.prefab = topRow; t.playerTopColor = Color.yellow; });
		Button(tops, "LoginAndLoad", tops, "LoginAndLoadTops");
		Add<changeCarFakeButton>(buttons, "Statistics", c => { c.toEnable = stats; c.toDisable = new[] { tops }; });
	}

	/// <summary>
	/// The panel clips to a 900 × 600 region centred on its object.
	/// </summary>
	static UIScrollView Scroll(GameObject parent) => Add<UIScrollView>(parent, "Scroll", s => s.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 900, 600));

	static void Garage()
	{
		var podium = Go("Podium");
		var root = Go("CarsRoot", podium);
		// The orbit camera starts at (0, 3, −20) and circles the cars' root on the podium.
		Add<cameraOrbitGarage>(MainCamera(3, -20).gameObject, o => { o.target = root.transform; o.podiumCircle = podium; });
		var game = Go("Garage");
		var cars = Add<GarageCarController>(game, c => c.carsRoot = root.transform);
		foreach (var t in new[] { typeof(MaterialManager), typeof(VipWindowController) }) game.AddComponent(t);
		var ui = Go("UI");
		var categories = Show(ui, "Categories");
		var items = Show(ui, "Items");
		var panel = Show(ui, "BuyPanel");
		// TestShow reveals the item list and buy panel and hides the categories, so both start
		// hidden here.
		var test = Add<TestShow>(game, t => { t.showables = new[] { items, panel }; t.hidables = new[] { categories }; });
		items.HideImmediate();
		panel.HideImmediate();

		var scroll = Add<UIScrollView>(items.gameObject, "Scroll", s => s.gameObject.AddComponent<UIPanel>());
		var grid = Go("Grid", scroll.gameObject);
		grid.AddComponent<UIGrid>();
		// One upgrade row per type, in the same order as Catalogue's upgrades. The label is
		// written right after Add<ScrollItemView> returns, by which time Add has given any empty
		// widget fields children to write to.
		var upgrades = Add<ScrollItemViewCollection>(Go("UpgradesRoot", items.gameObject, active: false), c => c.scrollItemViews = new[] { BuyableItemType.Health, BuyableItemType.Engine,
			BuyableItemType.Turbo, BuyableItemType.Transmission, BuyableItemType.Brakes, BuyableItemType.Nitro }.Select(t => Add<ScrollItemUpgrade>(c.gameObject, t.ToString(), u =>
			{ u.itemType = t; u.scrollItemView = Add<ScrollItemView>(u.gameObject); u.gameObject.AddComponent<UICenterOnClick>(); u.scrollItemView.text.text = Localization.Get(Constants.Translations.KeyForItemType(t)); })).ToList());
		var itemPrefab = Prefab("ScrollItem", p => { Add<ScrollItemView>(p); p.AddComponent<UICenterOnClick>(); });
		// previousChosenObject is set during set so that Add, which fills only empty object
		// fields, does not create a child for it.
		var loader = Add<ScrollViewLoader>(items.gameObject, l => { l.prefab = itemPrefab.GetComponent<ScrollItemView>(); l.gridRoot = grid.AddComponent<UICenterOnChild>(); l.garageCarController = cars;
			l.centerObject = Go("Center", items.gameObject); Set(l, "scrollView", scroll); l.upgradesRoot = upgrades; l.previousChosenObject = l.gameObject; });
		// Cleared once Add is done, leaving no previous choice.
		loader.previousChosenObject = null;
		foreach (var (type, name) in new[] { (BuyableItemType.Car, "Cars"), (BuyableItemType.Color, "Paint"), (BuyableItemType.Vynil, "Vinyls"), (BuyableItemType.Disk, "Disks"), (BuyableItemType.Upgrade, "Boosters") })
			Add<ScrollViewLoaderClick>(categories.gameObject, name, c => { c.scrollViewLoader = loader; c.itemType = type; c.showBuyable = test; });
		Add<ScrollViewLoaderUpgradesClick>(categories.gameObject, "Upgrades", c => { c.scrollViewLoader = loader; c.showBuyable = test; });
		Add<SwitchButtons>(items.gameObject, "Prev", s => s.scrollViewLoader = loader);
		Add<SwitchButtons>(items.gameObject, "Next", s => { s.scrollViewLoader = loader; s.forward = true; });

		var top = Add<GarageTopText>(ui, "Top", t => t.tierColors = new[] { Color.green, Color.yellow, Color.red });
		var stats = Add<StatsManager>(ui, "Stats", s => { s.scrollLoader = loader; s.topsText = top; });
		// The six delta sliders are the children Add created for StatsManager's empty slider
		// fields. They start at 0 and hidden.
		foreach (var delta in new[] { stats.deltaSpeedSlider, stats.deltaAccSlider, stats.deltaTransmissionSlider, stats.deltaBrakesSlider, stats.deltaHealthSlider, stats.deltaNitroSlider }) { delta.value = 0; delta.gameObject.SetActive(false); }

		var p = panel.gameObject;
		// The buy buttons below call buy from lambdas that read it only on click, by which time it
		// holds the BuyButton added further down.
		BuyButton buy = null;
		var cost = Go("Cost", p);
		// Every section of the cost view is a child of "Cost".
		GameObject Part(string name) => Go(name, cost);
		GameObject buyRoot = Part("Buy"), install = Part("Install"), delivery = Part("Delivery"), locked = Part("Lock");
		GameObject gold = Button(buyRoot, "BuyGold", () => buy.BuyForGold()), premium = Button(buyRoot, "BuyPremium", () => buy.BuyForPremium());
		GameObject installButton = Go("InstallButton", install), video = Go("SkipVideo", delivery), force = Go("Skip", delivery);
		var costView = Add<BuyCostView>(cost, v =>
		{
			v.buyRoot = buyRoot; v.goldButton = gold; v.goldLabel = Label(gold, "Price"); v.premiumGoldButton = premium; v.premiumGoldLabel = Label(premium, "Price");
			v.installRoot = install; v.installButton = Label(installButton, "Label"); v.deliveryRoot = delivery; v.skipVideo = video; v.deliveryBuy = force;
			v.deliveryBuyLabel = Label(force, "Label"); v.deliveryTimeLabel = Label(delivery, "Time"); v.lockRoot = locked; v.lockLabel = Label(locked, "Level"); v.policeLines = Go("PoliceLines", p);
		});
		buy = Add<BuyButton>(p, b =>
		{
			b.scrollView = loader; b.buyCostView = costView; b.labelTitle = Label(p, "Title"); b.root = panel;
			// Each sound field is found by name and gets a clip named after that field.
			foreach (var clip in new[] { "carBuyClip", "carInstallClip", "vinylBuyClip", "paintBuyClip", "diskBuyClip", "upgradeBuyClip" }) Set(b, clip, new AudioClip { name = clip });
			// Three parameter rows, each with a name label and a value label (Param1/Value1 to
			// Param3/Value3).
			b.parameterLabels = Enumerable.Range(1, 3).Select(i => new ItemPropertyView { name = Label(p, "Param" + i), val = Label(p, "Value" + i) }).ToList();
		});
		// The install, video and skip buttons all act through the one BuyButton.
		Add<InstallButton>(installButton, b => b.buyButton = buy);
		Add<VideoDeliveryButton>(video, b => b.buyButton = buy);
		Add<ForceDeliveryButton>(force, b => b.buyButton = buy);

		// Back hides through the same TestShow and also gets the cost view's police lines.
		var back = Add<ButtonHide>(ui, "Back", h => { h.testShow = test; h.scrollView = loader; h.policeLines = costView.policeLines; }).gameObject;
		Add<CarShopBackButton>(game, c => Set(c, "backButton", back));
		var shot = Show(ui, "ScreenshotButton");
		// The screenshot button starts out not shown.
		shot.showed = false;
		// The switcher hides the categories, item list and buy panel, and receives the screenshot
		// button and logo.
		var switcher = Add<GUI_CameraStateSwitcher>(ui, "CameraSwitcher", s => { s.GuiElements = new[] { categories, items, panel }; s.screenShotButton = shot; s.LogoTexture = Show(ui, "Logo"); });
		var zoom = Add<CamStateButton>(ui, "Zoom", c => c.switcher = switcher).gameObject;
		// TakeScrenshot is called on the FBScreenShot when Capture is clicked.
		Add<FBScreenShot>(ui, "Screenshot", f => { f.zoomButton = zoom; f.captureButton = Button(shot.gameObject, "Capture", () => f.TakeScrenshot()); f.fbTexture = Art("Facebook"); f.vkTexture = Art("VK"); });
	}

	// A race scene (and the network race): HUD first, as its lane panel registers with the car's motor on its first update.
	static void Race(bool network)
	{
		// The race camera starts at (0, 5, −10) and then follows the car through CamSmoothFollow.
		var main = MainCamera(5, -10);
		var ui = Go("HUD");
		var lane = Go("OpposingLane", ui);
		lane.AddComponent<RegisterOLGui>();
		Label(lane, "Time").gameObject.AddComponent<RegisterOL_timeGui>();
		var stars = Add<CopStarsGuiManager>(ui, "CopStars");
		// Only the offline race has the mission timer and distance HUD that RaceMode drives.
		if (!network)
		{
			var mission = Go("Mission", ui);
			var timer = Add<TimeTrialTimer>(mission, "Timer");
			// copSlider is the stars manager's own slider, which exists because the stars were
			// added just above.
			Add<RaceMode>(ui, "RaceMode", m => { m.root = mission; m.distanceGUI = Label(mission, "Distance"); m.distanceSlider = Add<UISlider>(m.distanceGUI.gameObject, "Bar"); m.copsManager = stars; m.trialTimer = timer; m.copSlider = stars.starsSlider; });
		}
		Add<ComboVisual>(ui, "Combo");
		// A pop-up's clip fades its label out in a second.
		var fade = new AnimationClip { name = "popup", length = 1 };
		fade.SetCurve("Label", typeof(UILabel), "alpha", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));
		// Three pop-ups per name, for example NearMiss1 to NearMiss3. Each starts at alpha 0 and
		// shares the one fade clip as its default clip.
		ME.Components.LabelProvider[] Pops(string name) => Enumerable.Range(1, 3).Select(i => Add<ME.Components.LabelProvider>(ui, name + i, lp => { lp.label = Label(lp.gameObject, "Label"); lp.label.alpha = 0; lp.anim = lp.gameObject.AddComponent<Animation>(); lp.anim.AddClip(lp.anim.clip = fade, fade.name); })).ToArray();
		Add<guiEffectsManager>(ui, "Effects", e => { e.NearMissLabels = Pops("NearMiss"); e.CoinsLabels = Pops("Coins"); });
		var pause = Add<PauseFingerDown>(ui, "Pause");
		// The keys scheme gets left and right pedals, while the wheel scheme only shows a tilt
		// hint.
		var keys = Add<UserControlUI>(ui, "KeysControls", u => u.type = Constants.ControllType.KEYS).gameObject;
		Add<pedalTouch>(keys, "Left", p => p.pedalType = pedalPress.PedalType.LEFT);
		Add<pedalTouch>(keys, "Right", p => p.pedalType = pedalPress.PedalType.RIGHT);
		Label(Add<UserControlUI>(ui, "WheelControls", u => u.type = Constants.ControllType.WHEEL).gameObject, "Hint", "Tilt to steer");
		Add<pedalPress>(ui, "Gas", p => { p.pedalType = pedalPress.PedalType.THROTTLE; p.useOnOffGraphics = true; p.spriteName = "gas"; });
		Add<pedalPress>(ui, "Brake", p => { p.pedalType = pedalPress.PedalType.BRAKE; p.useOnOffGraphics = true; p.spriteName = "brake"; });
		Add<nitroTouch>(ui, "Nitro", n => { n.OnName = "nitro_on"; n.disabledName = "nitro_off"; });
		Add<Speedometer>(ui, "Speedometer");
		Add<UseBrakeNotification>(ui, "BrakeHint", u => { u.useBrakes = Add<UISprite>(u.gameObject, "UseBrakes"); u.useBrakes.gameObject.SetActive(false); });
		var revive = Go("Revive", ui);
		// Revive options in order: gold, video, and a free one that starts inactive. ReviveManager
		// receives them in that order.
		var reviveButtons = new[] { Add<reviveButtonTime>(revive, "ReviveGold", r => r.reason = ReviveReason.Gold).gameObject, Add<reviveButtonTime>(revive, "ReviveVideo", r => r.reason = ReviveReason.Ok).gameObject,
			Go("ReviveFree", revive, active: false) };
		reviveButtons[2].AddComponent<ForceReviveButton>();
		// The crash overlays start disabled.
		Add<UITexture>(ui, "Glass", t => t.enabled = false).gameObject.AddComponent<CrashTexture>();
		Add<UITexture>(ui, "Blood", t => t.enabled = false).gameObject.AddComponent<bloodTexture>();
		// The minimap viewport draws an orthographic camera between corners at (−3, 2) and (−1,
		// 1).
		Add<UIViewport>(Cam(ui, "MiniMap").gameObject, v => { v.sourceCamera = Cam(ui, "Camera"); v.sourceCamera.orthographic = true; v.topLeft = Go("TopLeft", ui, -3, 2).transform; v.bottomRight = Go("BottomRight", ui, -1, 1).transform; });

		var game = Go("Race");
		foreach (var t in new[] { typeof(TrafficGenerator), typeof(DelayAction), typeof(LBVfxSpawnPool), typeof(WindowsTest), typeof(KeysControll) }) game.AddComponent(t);
		// The pause object doubles as the game's back button.
		Add<GameBackButton>(game, b => Set(b, "backButton", pause));
		Add<ReviveManager>(game, r => r.reviveButtons = reviveButtons);
		// The finish camera starts disabled, and FinishCameraEnabler swaps it in place of the main
		// camera.
		Add<FinishCameraEnabler>(game, f => { f.disableCamera = main; f.enableCamera = Cam(game, "FinishCamera", false); });

		var car = Go("Car");
		car.layer = LayerMask.NameToLayer("Car");
		car.AddComponent<Rigidbody>();
		var control = car.AddComponent<CarControl>();
		var visuals = Visuals(car);
		car.AddComponent<CarSound>();
		car.AddComponent<RollStabilizer>();
		// The motor gets the car's control, visuals and a new MECollider.
		var motor = Add<PlayerCarMotor>(car, m => { m.control = control; m.visuals = visuals; m.mecollider = car.AddComponent<ME.MECollider>(); });
		Add<LocalPlayer>(car, l => l.motor = motor);
		Add<CarCameras>(car, c => { c.showFixedCams = true; c.FixedCameras = new[] { Cam(car, "BumperCamera", false), Cam(car, "RoofCamera", false) }; c.DriverFront = Go("Driver", car).transform; c.DriverFront.gameObject.AddComponent<CamFreeView>(); });
		// CarCameras is looked up on the car at each click.
		Button(ui, "NextCamera", () => car.GetComponent<CarCameras>().Next());
		Add<CopDirectionVFX>(car, "CopArrow", c => c.yCoord = 0.5f);
		var follow = Add<CamSmoothFollow>(main.gameObject, f => f.target = car.transform);
		Add<GameCameraSettings>(main.gameObject, s => s.follow = follow);

		var cop = Go("Cop");
		// The cop starts behind and to the side of the player, at (3, 0, −15).
		cop.transform.position = new Vector3(3, 0, -15);
		cop.layer = LayerMask.NameToLayer("Car");
		cop.AddComponent<Rigidbody>();
		var ai = Add<CopBotAi>(cop);
		Add<CopCollide>(cop, c => { c.carvisual = Visuals(cop); c.bodyCollider = cop.AddComponent<Collider>(); c.copAi = ai; });
		// Two traffic markers on "MobLayer", at (3, 0, −5) and (5, 0, −15).
		foreach (var (name, x, z) in new[] { ("Traffic", 3, -5), ("TrafficSide", 5, -15) })
		{
			var traffic = Go(name);
			traffic.transform.position = new Vector3(x, 0, z);
			traffic.layer = LayerMask.NameToLayer("MobLayer");
		}
		// The road's verges, 22.5 apart: the opposing lane runs within 5 of the left one.
		foreach (var (border, side) in new[] { (Go("RoadBorder", null, 8), 1), (Go("LeftBorder", null, -14.5f), -1) })
		{
			border.layer = LayerMask.NameToLayer("RoadBorder");
			// The box's centre is offset 50 outward and it is 100 wide, so the right verge blocks
			// x 8 to 108 and the left one x −14.5 to −114.5, leaving the road between them open.
			// The length is 200000 along z.
			Add<BoxCollider>(border, b => { b.center = new Vector3(50 * side, 0, 0); b.size = new Vector3(100, 2, 200000); });
		}

		var scenery = Go("Scenery");
		Add<Billboard>(scenery, "Billboard", b => { b.lookAt = true; b.cam = main.transform; });
		Add<rotate>(scenery, "Windmill", r => r.axis = new Vector3(0, 90, 0));
		Add<RotateSimple>(scenery, "Fan", r => r.axis = new Vector3(0, 0, 180));
		Add<movePosition>(scenery, "Cloud", m => m.vector = new Vector3(1, 0, 0));
		foreach (var (name, type) in new[] { ("Water", typeof(uvScaler)), ("Mirror", typeof(mirrorDistortion)) })
		{
			var g = Go(name, scenery);
			g.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
			// Both effects get a curve from 1 down to 0.5 over 2.
			Set(g.AddComponent(type), "curve", Curve(2, 1, 0.5f));
		}
		// Wetness rises from 0 to 1 over 4 and applies to the asphalt material.
		Add<WetRoadManaget>(scenery, "Road", w => { w.fxCamera = Cam(w.gameObject, "Reflection").gameObject.AddComponent<ReflectionFx>(); w.wetCurve = Curve(4, 0, 1); w.mats = new[] { Mat("Asphalt") }; });
		Add<DespawnByTime>(Fx(scenery, "Smoke").gameObject, d => d.time = 3);
		Add<disableObjOnStart>(scenery, "StartBanner", d => d.time = 2);
		Add<SetLayer>(scenery, "Barrier", s => s.LayerName = "RoadBorder");
		Add<SoundControl>(scenery, "Ambience");
		// The TV, chase and hood cameras start disabled and all track the car or the motor's
		// look-at point.
		Add<CamSmoothLookAt>(Cam(scenery, "TvCamera", false).gameObject, c => c.target = car.transform);
		Add<CamSmoothLookAtFromPos>(Cam(scenery, "ChaseCamera", false).gameObject, c => { c.pos = car.transform; c.target = motor.lookAtPoint; });
		Add<CamFixTo>(Cam(scenery, "HoodCamera", false).gameObject, c => c.Pos = motor.lookAtPoint);

		var lod = Go("NetworkCar");
		lod.AddComponent<Rigidbody>();
		lod.AddComponent<CarControl>();
		Add<GamePlayManager>(game, g => g.networkCarLod = lod);
		// Offline races stop here. The network race adds player control and a client spawn point
		// at (4, 0, 0).
		if (!network) return;
		car.AddComponent<PlayerControl>();
		Add<NetworkPoint>(game, n => n.clientSpawnPoint = Go("ClientSpawn", null, 4).transform);
	}
}
