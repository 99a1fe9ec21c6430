/*
 * Keeps one static registry of open windows and gives each its camera depth and world position.
 * Show and ShowPrompt load a prefab, add it to the shared list, stack it above the others, turn
 * off UI events on the window beneath, and show it. OnWindowHideStart removes a window from the
 * list; its destruction then lowers the depth counter, unregisters its camera and turns UI events
 * back on for the new top window. Animation classes query the list to find windows that use post
 * effects.
 */
using System.Collections.Generic;

namespace ME {

	[UnityEngine.ExecuteInEditMode()]
	public class Windows : MonoBehaviourExt {

		/// <summary>
		/// Animations set up once in play mode, each given this object's transform to hold the
		/// effect objects it creates.
		/// </summary>
		public WindowAnimation[] windowAnimations;
		/// <summary>
		/// Resource paths indexed by WindowType's integer value, so their order must follow the
		/// enum's declaration order.
		/// </summary>
		public string[] typesStrings;

		public Tweener tweener = null;

		public static Windows instance = null;
		private static readonly List<Window> windows = new List<Window>();

		/// <summary>
		/// Camera depth of the topmost window. Each new window without a static depth adds depthStep
		/// and each such destroyed window subtracts it, so after windows at 20.5 and 21.0 and one
		/// close, the next gets 21.0 again.
		/// </summary>
		private float currentDepth = 20f;
		private float depthStep = 0.5f;

		/// <summary>
		/// World z of the last created window; only GetNextPosition changes it, always upward, so
		/// windows go to 1100, 1200 and so on.
		/// </summary>
		private float zPosition = 1000f;
		private float zPositionStep = 100f;

		public enum WindowType {
			GamePause,
			FinishGame,
			BoosterIngameWindow,
			RestoreProgressWindow,
			GoldstoreWindow,
			OkWindow,
			WaitWindow,
			PromocodeWindow,
			EldenexSettings,
			NotEnoughMoney,
			EldenexActions,
			ExitWindow,
			RewardWindow,
			JoinSocialWindow,
			NotEnoughMoneyOneButton,
			LoginToSocialWindow,
			SelectModeDesert,
			RateUs,
			BoosterWindows,
			PlayerNameWindow,
			VipWindow,
			PhotoWindow,
			SelectModeNetwork,
			DownloadAssets,
			DailyReward,
			RewardsCalendar,
			NoUpdatesAreAvailable,
			SelectMissionWindow,
			LowLevelWindow,
			FuelStoreWindow,
			NotEnoughFuel,
			SocialNetworkLoginWindow,
			PremiumStoreWindow,
			ChooseStoreWindow,
			SelectMissionStory,
			GoldForLevelUpWindow,
			TutorialStartWindow,
			TutorialCrashWindow,
			TutorialFinishWindow,
			PrerequisitesWindow,
			InviteFriendsWindow,
		}

		public void Awake() {
			// Only the first instance registers itself and sets up animations; any later one
			// returns at once. Because of ExecuteInEditMode, animation setup is skipped outside
			// play mode.
			if (instance != null) return;
			instance = this;
			if (UnityEngine.Application.isPlaying) {
				foreach (var windowAnimation in this.windowAnimations) {
					if (windowAnimation.IsSupported()) windowAnimation.OnInit(this.transform);
				}
			}
		}

		/// <summary>
		/// Clones the module prefab under the window's root and sets its local z to depth, keeping
		/// x and y at zero.
		/// </summary>
		public static WindowModule InitModule(Window window, WindowModule module, float depth) {
			var moduleObj = Windows.Instantiate<WindowModule>(module);
			moduleObj.SetParent(window.root, ParentType.Default);
			moduleObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, depth);
			return moduleObj;
		}

		private static float GetNextDepth() {
			Windows.instance.currentDepth += Windows.instance.depthStep;
			return Windows.instance.currentDepth;
		}

		private static UnityEngine.Vector3 GetNextPosition() {
			Windows.instance.zPosition += Windows.instance.zPositionStep;
			return new UnityEngine.Vector3(0f, 0f, Windows.instance.zPosition);
		}

		/// <summary>
		/// Counts windows that animate and have at least one supported post-effect animation;
		/// GetWindowWithPostEffect filters by the same test.
		/// </summary>
		public static int GetCountCreatedWithPostEffect() {
			var cnt = 0;
			foreach (var window in Windows.windows) {
				if (window.settings.animate == true &&
					System.Linq.Enumerable.Any<WindowAnimation>(window.settings.windowAnimations, anim => {
						return anim.IsSupported() == true && anim.IsPostEffect() == true;
					}) == true) {
					++cnt;
				}
			}
			return cnt;
		}

		public static int GetCountCreated() {
			return Windows.windows.Count;
		}

		public static Window GetWindow(int index) {
			// Out-of-range indexes give null rather than throwing.
			if (index < 0 || Windows.windows.Count <= index) return null;
			return Windows.windows[index];
		}

		/// <summary>
		/// Returns the index-th window passing the post-effect test, in opening order, with exclude
		/// skipped; an out-of-range index gives null.
		/// </summary>
		public static Window GetWindowWithPostEffect(int index, Window exclude = null) {
			List<Window> postEffectWindows = new List<Window>();
			foreach (var window in Windows.windows) {
				if (exclude != null && exclude == window) continue;
				if (window.settings.animate == true) {
					if (System.Linq.Enumerable.Any<WindowAnimation>(window.settings.windowAnimations, anim => {
						return anim.IsSupported() == true && anim.IsPostEffect() == true;
					}) == true) {
						postEffectWindows.Add(window);
					}
				}
			}
			if (index < 0 || postEffectWindows.Count <= index) return null;
			return postEffectWindows[index];
		}

		public static Window GetLastWindow() {
			var cnt = Windows.GetCountCreated();
			return (cnt == 0) ? null : Windows.windows[cnt - 1];
		}

		public static float GetDepthStep() {
			return Windows.instance.depthStep;
		}

		/// <summary>
		/// Once removed, a window no longer counts in GetCountCreated, GetLastWindow or the
		/// post-effect lookups, though it still exists until destroyed.
		/// </summary>
		public static void OnWindowHideStart(Window window) {
			Windows.windows.Remove(window);
		}

		public static void OnWindowDestroy(MonoBehaviourExt obj) {
			var window = obj as Window;
			if (window != null) {
				// Lowers the depth counter once per destroyed window without a static depth, so it
				// stays matched with the adds in GetNextDepth.
				if (window.settings.depthIsStatic == false) Windows.instance.currentDepth -= Windows.instance.depthStep;
				window.OnDestroyEvent -= OnWindowDestroy;
				if (window.settings.registerCameraEvents == true) Windows.UnregisterCamera(window.camera);

				// The last remaining entry is the topmost window and gets its UI events back; with
				// none left, OnAllWindowsClosed runs.
				var cnt = Windows.windows.Count;
				if (cnt == 0) {
					Windows.OnAllWindowsClosed();
				} else {
					var lastWindow = Windows.windows[cnt - 1];
					lastWindow.TurnOnUIEvents();
				}
			}
			window = null;
			obj = null;
		}

		public static void OnWindowCreate(Window window, object fromObject) {
			// Windows with a static depth keep their camera depth and do not advance the counter.
			if (window.settings.depthIsStatic == false) window.camera.depth = Windows.GetNextDepth();
			window.transform.position = Windows.GetNextPosition();
			
			// The new window is already at the end of the list, so index cnt - 2 is the one
			// beneath it: with [A, B] after adding B, A stops receiving UI events.
			var cnt = Windows.windows.Count;
			Window lastWindow = null;
			if (cnt > 1) lastWindow = Windows.windows[cnt - 2];
			if (lastWindow != null) lastWindow.TurnOffUIEvents();
			
			if (window.settings.registerCameraEvents == true) Windows.RegisterCamera(window.camera);
		}

		public static void OnAllWindowsClosed() {
			
		}

		public static void UnregisterCamera(UnityEngine.Camera camera) {
			TBInputManager.RemoveCamera(camera);
		}

		public static void RegisterCamera(UnityEngine.Camera camera) {
			TBInputManager.AddCamera(camera);
		}

		public static Window Show(WindowType windowType) {
			return Windows.Show(windowType, null);
		}

		public static Window Show(WindowType windowType, object fromObject) {
			var window = Windows.CreateInstance(windowType);
			// DontDestroyOnLoad keeps the window alive across scene loads.
			UnityEngine.Object.DontDestroyOnLoad(window);
			// Depth, position and the lower window's UI events are set before Init and Show, so
			// animations started by Show read the final camera depth.
			Windows.OnWindowCreate(window, fromObject);
			window.Init(windowType, fromObject);
			window.Show();
			return window;
		}

		private static Window Instantiate_INTERNAL(WindowType windowType) {
			// Loads the prefab named at the enum's position and clones it, e.g. FinishGame (1)
			// uses typesStrings[1].
			return Windows.Instantiate<Window>(UnityEngine.Resources.Load<Window>(Windows.instance.typesStrings[(int)windowType]));
		}

		private static Window CreateInstance(WindowType windowType) {
			var window = Instantiate_INTERNAL(windowType);
			// Subscribing here ties the depth and camera cleanup in OnWindowDestroy to this
			// window's destruction.
			window.OnDestroyEvent += OnWindowDestroy;
			Windows.windows.Add(window);
			return window;
		}

		public static Window ShowPrompt(WindowType windowType, System.Action<Window> onYes, System.Action<Window> onNo) {
			return Windows.ShowPrompt(windowType, null, onYes, onNo);
		}

		/// <summary>
		/// Same as Show, but the yes and no callbacks are registered before the window is shown.
		/// </summary>
		public static Window ShowPrompt(WindowType windowType, UnityEngine.Object fromObject, System.Action<Window> onYes, System.Action<Window> onNo) {
			var window = Instantiate_INTERNAL(windowType);
			UnityEngine.Object.DontDestroyOnLoad(window);
			Windows.windows.Add(window);
			Windows.OnWindowCreate(window, fromObject);
			window.Init(windowType, fromObject);
			window.RegisterEvent(EventHandlerType.BUTTON_YES, onYes);
			window.RegisterEvent(EventHandlerType.BUTTON_NO, onNo);
			window.OnDestroyEvent += OnWindowDestroy;
			window.OnEvent += OnPromptEvent;
			window.Show();
			return window;
		}

		private static void OnPromptEvent(Window window, TBComponent comp) {

		}

	}

}
