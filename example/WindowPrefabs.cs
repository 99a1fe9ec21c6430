// The window prefabs ME.Windows loads through typesStrings (Windows/<type>), with their modules, events and show/hide animations (no editor here).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static Kit;
using T = ME.Windows.WindowType;

/// <summary>
/// Builds one prefab per window type, plus the animation and module prefabs they share, and
/// registers each window under Windows/&lt;type&gt;.
/// </summary>
public static class WindowPrefabs
{
	// Blur, grayscale and camera rect, kept on a prefab: the window manager sets them up, the windows play them.
	public static WindowAnimation[] Animations;
	/// <summary>
	/// Module prefabs shared by every window; Register creates them before its first Win call,
	/// because Win puts them into each window's settings.
	/// </summary>
	static WindowModule header, background, empty;

	/// <summary>
	/// One path per WindowType name, in the enum's order.
	/// </summary>
	public static string[] Paths => Enum.GetNames(typeof(T)).Select(n => "Windows/" + n).ToArray();

	/// <summary>
	/// anim indexes Animations (0 blur, 1 grayscale, 2 camera rect); a time above zero makes the
	/// window Timed, otherwise Manual. content adds the window's own children and close adds a
	/// Close button.
	/// </summary>
	static Window Win(T type, string title, Action<GameObject, Window> content = null, int anim = 2, float time = 0, bool close = true, bool tapOutside = false)
	{
		var g = Host.NewPrefab(type.ToString());
		var cam = g.AddComponent<Camera>();
		// Each window gets its own Camera, a UICamera and a single UIPanel, with no inner panels
		// or static textures.
		var w = Add<Window>(g, x => { x.uiCamera = g.AddComponent<UICamera>(); x.title = title; x.panels = new[] { g.AddComponent<UIPanel>() }; x.panelsInner = new UIPanel[0]; x.staticTextures = new UITexture[0]; });
		content?.Invoke(g, w);
		if (close) { var c = Button(g, "Close", g, "Hide"); Add<CloseWindow>(g, e => e.CloseButton = c.AddComponent<TBTap>()); }
		// Header plus the closing background for tapOutside windows, header plus empty for windows
		// with no content, and header alone otherwise.
		var modules = tapOutside ? new[] { header, background } : content == null ? new[] { header, empty } : new[] { header };
		// Settings are built last, so windowEvents picks up any WindowEvent that content and the
		// close button added.
		w.settings = new Window.Settings { type = time > 0 ? Window.Settings.Type.Timed : Window.Settings.Type.Manual, time = time, showSpeed = 0.3f, hideSpeed = 0.3f,
			windowAnimations = new[] { Animations[anim] }, windowEvents = g.GetComponents<WindowEvent>(), events = new TBComponent[0], animationTweener = g.AddComponent<ME.Tweener>(),
			windowModules = modules.Select(m => new Window.Settings.WindowModuleInit { module = m }).ToArray() };
		// The prefab is registered only once complete, under the same path Paths gives for this
		// type.
		Host.RegisterPrefab("Windows/" + type, g);
		return w;
	}

	static FloatView Float(GameObject g, string name, float value, float min, float step, float max)
	{
		// The label shows the starting value in invariant form; Plus and Minus send Increase and
		// Decrease to the view.
		var f = Add<FloatView>(g, name, v => { Set(v, "minValue", min); Set(v, "step", step); Set(v, "maxValue", max); Set(v, "label", Label(v.gameObject, "Value", value.ToString(CultureInfo.InvariantCulture))); });
		Button(f.gameObject, "Plus", f.gameObject, "Increase");
		Button(f.gameObject, "Minus", f.gameObject, "Decrease");
		return f;
	}

	static void Coins(GameObject g, string name, string key, PriceType type) => Add<CoinsBuyButton>(g, name, b => { b.key = key; b.priceType = type; });

	static void Boosters(GameObject g)
	{
		// One SelectBooster child per booster type; Start gets the combo manager and a
		// ButtonHideWindow tied to this window.
		var m = Add<RaceComboManager>(g, c => c.boosters = new[] { BoosterType.Health, BoosterType.Money, BoosterType.Scores }.Select(t => Add<SelectBooster>(g, t + "Booster", b => b.type = t)).ToArray());
		Add<ButtonHideWindow>(Add<SimpleStartRaceButton>(g, "Start", b => b.raceComboManager = m).gameObject, b => b.window = g.GetComponent<Window>());
	}

	/// <summary>
	/// One map texture per RaceMap name, loaded through Art.
	/// </summary>
	static void Mission(GameObject g, Window w) => Add<StartMissionRaceButton>(g, "Start", b => b.mapTextures = Enum.GetNames(typeof(RaceMap)).Select(Art).ToArray());

	public static void Register()
	{
		// Animations and modules come first, because every Win call reads them.
		var anims = Host.NewPrefab("WindowAnimations");
		GameObject Effect<E>(string n) where E : Component => Prefab(n, e => { e.AddComponent<Camera>(); e.AddComponent<E>(); });
		// This order fixes the anim indexes: 0 blur, 1 grayscale, 2 camera rect; each effect gets
		// a first and a second source prefab.
		Animations = new WindowAnimation[] { Add<WindowAnimationBlur>(anims, a => { a.sourceFirst = Effect<Blur>("BlurFirst"); a.sourceSecond = Effect<Blur>("BlurSecond"); }),
			Add<WindowAnimationGrayscale>(anims, a => { a.sourceFirst = Effect<GrayscaleEffect>("GrayFirst"); a.sourceSecond = Effect<GrayscaleEffect>("GraySecond"); }),
			anims.AddComponent<WindowAnimationCameraRect>() };
		header = Add<ModuleHeader>(Host.NewPrefab("Header"));
		background = Add<ModuleClose>(Host.NewPrefab("Background"));
		empty = Add<ModuleEmpty>(Host.NewPrefab("Empty"));

		// Pause blurs, has no close button and offers Resume, Restart with reload, and Exit.
		Win(T.GamePause, "Pause", (g, w) => { Add<Unpause>(g, "Resume"); Add<StartRaceButton>(g, "Restart", b => b.reload = true); Add<ExitRaceButton>(g, "Exit"); }, 0, close: false);
		Win(T.FinishGame, "Finish", (g, w) =>
		{
			// Row prefab for the result list, with a caption, a value and a gold part.
			var row = Prefab("FinishRow", r => Add<ScrollItemPropertyView>(r, v => { v.captionLabel = Label(r, "Caption"); v.valueLabel = Label(r, "Value"); v.moneyGO = Go("Money", r); v.moneyLabel = Label(v.moneyGO, "Gold"); }));
			var restart = Add<StartRaceButton>(g, "Restart", b => b.reload = true).gameObject;
			var rows = Add<GameFinishScrollDelegate>(g, "Rows", d => { d.prefab = row.GetComponent<ScrollItemPropertyView>(); d.restartGO = restart; });
			var list = Add<DynamicScrollView>(rows.gameObject, s => { s.scrollDelegate = rows; s.initOnStart = true; });
			var stars = Go("Stars", g);
			var manager = Add<FinishWindowManager>(g, "Effects", m =>
			{
				// Three stars, all starting empty.
				m.stars = Enumerable.Range(1, 3).Select(i => Add<UISprite>(stars, "Star" + i, s => s.spriteName = "StarEmpty")).ToArray();
				m.LevelUpManager = Add<LevelUpGUI>(g, "LevelUp");
				m.StarVfx = Prefab("StarVfx", s => s.AddComponent<ParticleSystem>());
				m.LevelUpVfx = Go("LevelUpVfx", m.gameObject, active: false);
			});
			var exp = Add<AnimationAddExp>(g, "ExpAnimation", a => a.gameScrollDelegate = rows);
			var labels = Add<AnimationMultipleLabels>(g, "Totals", a => { a.next = exp; a.moneyCounter = Add<LabelCounter>(a.gameObject, "Gold"); a.pointsCounter = Add<LabelCounter>(a.gameObject, "Points"); });
			// The finish animations chain: Result plays on start, then Totals, then ExpAnimation.
			Add<SuccessFinishVisual>(g, "Result", v => { v.next = labels; v.playOnStart = true; v.finishManager = manager; v.starsRoot = stars; v.flagObject = Go("Flag", v.gameObject, active: false); });
			Add<DoublePointsFinishGame>(g, "DoublePoints", d => { d.finishScrollDelegate = rows; d.scrollView = list; d.animationLabels = labels; });
			Add<ShareFBButton>(g, "Share");
			Add<ExitRaceButton>(g, "Exit");
		}, 0, close: false);
		Win(T.BoosterIngameWindow, "Boosters", (g, w) => Boosters(g));
		Win(T.BoosterWindows, "Boosters", (g, w) => Boosters(g));
		Win(T.OkWindow, "Message", (g, w) =>
		{
			var ok = Button(g, "Ok", g, "Hide");
			var tap = ok.AddComponent<TBTap>();
			// Caption and text start as the localized error title and description.
			Add<MessageBox>(g, m => { m.CloseButton = tap; m.CaptionLabel = Label(g, "Caption", Localization.Get("ErrorTitleKey")); m.TextLabel = Label(g, "Text", Localization.Get("ErrorDescKey")); m.CloseButtonText = Label(ok, "Label", "OK"); });
			Add<CloseWindow>(g, e => e.CloseButton = tap);
		}, 1, close: false);
		Win(T.WaitWindow, "Please wait", (g, w) => Label(g, "Text", "Loading..."), close: false);
		Win(T.EldenexSettings, "Race designer", (g, w) => Add<EldenexSettings>(g, "Settings", s =>
		{
			var p = s.gameObject;
			// Each tuple is field, start, min, step, max: distance starts at 2 and moves in steps
			// of 0.5 between 0.5 and 20.
			foreach (var (f, v, min, step, max) in new[] { ("distance", 2f, 0.5f, 0.5f, 20f), ("time", 60f, 10f, 10f, 600f), ("trafficDensity", 40f, 0f, 10f, 100f), ("trafficSpeed", 50f, 0f, 10f, 100f), ("copsStars", 0f, 0f, 1f, 5f) })
				Set(s, f, Float(p, f, v, min, step, max));
			s.difficulties = Enumerable.Range(1, 5).Select(i => Add<UIToggle>(p, "Difficulty" + i)).ToArray();
			s.distanceToggle = Add<UIToggle>(p, "distanceToggle", t => t.startsActive = true);
		}));
		Win(T.EldenexActions, "Designer race", (g, w) =>
		{
			Add<EldenexSettingsActions>(g, "Goals", a => a.numberToggles = new[] { "NearMiss", "Lane", "Points" }.Select(n => new NumberToggle { toggle = Add<UIToggle>(a.gameObject, n), floatView = Float(a.gameObject, n + "Count", 5, 0, 1, 100) }).ToList());
			var go = Go("Go", g);
			Add<EldenexGameParams>(go, p =>
			{
				// Each parameter label also carries a UIInput holding the same starting text.
				foreach (var (f, v) in new[] { ("trafSpeed", "50"), ("trafDensity", "40"), ("reverseTrafSpeed", "40"), ("reverseTrafDensity", "30"), ("copsStars", "1"), ("maxSpeed", "100"),
					("transmission", "1"), ("turbo", "10"), ("brakes", "0.3"), ("health", "100"), ("time", "60"), ("distance", "1") })
				{ var l = Label(go, f, v); l.gameObject.AddComponent<UIInput>().value = v; Set(p, f, l); }
			});
			Button(g, "Reset", go, "Reset");
		});
		// Both money windows share one grayscale layout with a Bank button.
		foreach (var t in new[] { T.NotEnoughMoney, T.NotEnoughMoneyOneButton })
			Win(t, "Not enough money", (g, w) => { var bank = Button(g, "Bank", g, "GoToBank"); Add<WindowNoGold>(g, e => e.BankButton = bank.AddComponent<TBTap>()); }, 1);
		// Yes goes through WindowQuit; No only hides the window.
		Win(T.ExitWindow, "Quit the game?", (g, w) => { var yes = Button(g, "Yes", g, "Click"); Add<WindowQuit>(g, e => e.QuitButton = yes.AddComponent<TBTap>()); Add<ButtonHideWindow>(g, "No", b => b.window = w); }, close: false);
		Win(T.RewardWindow, "Reward", (g, w) => Add<PingWindow>(g, "Reward", p => { p.cashTexture = Art("Cash"); p.goldTexture = Art("Gold"); }), tapOutside: true);
		Win(T.JoinSocialWindow, "Join our group", (g, w) => Add<OpenUrlOnClick>(g, "Join", o => o.urlString = "https://social.example/group"), tapOutside: true);
		Win(T.LoginToSocialWindow, "Sign in", (g, w) => { Add<SocialLoginButton>(g, "Login"); Add<ButtonShowNever>(g, "Never"); });
		Win(T.RateUs, "Rate us", (g, w) => { Add<ButtonRate>(g, "Rate"); Add<HideLastWindow>(g, "Later"); }, close: false);
		Win(T.PlayerNameWindow, "Your name", (g, w) =>
		{
			// The input sends its submission to SubmitFinished on the name object.
			Add<InputChangeName>(g, "Name", n => n.input = Add<UIInput>(n.gameObject, "Input", i => { i.functionName = "SubmitFinished"; i.eventReceiver = n.gameObject; }));
			Add<ButtonShowNever>(Button(g, "Ok", g, "Hide"), b => b.prefsKey = "changeName");
		});
		Win(T.VipWindow, "VIP", (g, w) => { g.AddComponent<VipWindowOnDestroy>(); Coins(g, "Buy", Constants.Android.VIP_UPGRADE, PriceType.other); });
		Win(T.SelectModeNetwork, "Multiplayer", (g, w) =>
		{
			Add<TryQuickConnection>(g, "Quick");
			var row = Prefab("FriendRow", r => Add<FBUser>(r));
			var list = Go("Friends", g);
			Add<FBUsersViewDelegate>(list, d => { d.prefab = row.GetComponent<FBUser>(); d.scrollView = Add<DynamicScrollView>(list, s => s.scrollDelegate = d); });
		});
		Win(T.DownloadAssets, "New cars", (g, w) => Add<ButtonHideWindow>(Add<DownloadAssetsButton>(g, "Download").gameObject, b => b.window = w));
		// With no content it gets the header and empty modules, as a Timed window of 3 seconds.
		Win(T.NoUpdatesAreAvailable, "No updates are available", time: 3);
		Win(T.SelectMissionWindow, "Mission", Mission);
		Win(T.SelectMissionStory, "Story mission", Mission);
		Win(T.LowLevelWindow, "Notice", (g, w) => Add<WindowError>(g), 1);
		Win(T.PrerequisitesWindow, "Not yet", (g, w) => Add<WindowError>(g), 1);
		Win(T.GoldstoreWindow, "Gold", (g, w) => Coins(g, "Gold", "gold", PriceType.gold));
		Win(T.PremiumStoreWindow, "Premium", (g, w) => Coins(g, "Premium", "premium", PriceType.premium));
		Win(T.FuelStoreWindow, "Fuel", (g, w) => Coins(g, "Tank", Constants.Android.TANKAGE_COST, PriceType.other));
		Win(T.NotEnoughFuel, "Not enough fuel", (g, w) => Add<ShowWindowOnClick>(g, "BuyFuel", s => s.windowType = T.FuelStoreWindow));
		Win(T.ChooseStoreWindow, "Store", (g, w) =>
		{
			foreach (var t in new[] { T.GoldstoreWindow, T.PremiumStoreWindow, T.FuelStoreWindow }) Add<ShowWindowOnClick>(g, t.ToString().Replace("Window", ""), s => s.windowType = t);
			// Every public TBTap field of WindowBottomPanel gets a child named after the field
			// with Button removed.
			Add<WindowBottomPanel>(g, p => { foreach (var f in typeof(WindowBottomPanel).GetFields().Where(f => f.FieldType == typeof(TBTap))) f.SetValue(p, Go(f.Name.Replace("Button", ""), g).AddComponent<TBTap>()); });
		}, tapOutside: true);
		Win(T.SocialNetworkLoginWindow, "Friend", (g, w) => Add<FBOpenConnectWindow>(g, f => { f.hostFBbutton = Add<HostServerFastFB>(g, "Host"); f.joinFBbutton = Add<JoinFastFB>(g, "Join"); }));
		Win(T.GoldForLevelUpWindow, "Reward", (g, w) => Add<GoldForLevelupAmount>(g, "Amount"), time: 3);
		// These windows get their type name as title, the header and empty modules, and a close
		// button.
		foreach (var t in new[] { T.RestoreProgressWindow, T.PromocodeWindow, T.SelectModeDesert, T.PhotoWindow, T.DailyReward, T.RewardsCalendar, T.TutorialStartWindow,
			T.TutorialCrashWindow, T.TutorialFinishWindow, T.InviteFriendsWindow })
			Win(t, t.ToString());
	}
}
