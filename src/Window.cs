using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ME;

/// <summary>
/// Window.cs contains all Window logic: showing, hiding, animations, modules and control events.
/// </summary>
/// 
/// <remarks>
/// NOTE. Public members are used either by user for event handling either by modders for extending logic.
/// Protected members are used for child classes only.
/// </remarks>
/// 
[ExecuteInEditMode]
public class Window : MonoBehaviourExt
{
    public UICamera uiCamera;
    float showTime;
    float hideTime;
    ME.Windows.WindowType windowType;
    [NonSerialized]
    public object fromObjectSystem;
    bool inited;
    public Settings settings;
    public UIPanel[] panels;
    public UIPanel[] panelsInner;
    public UITexture[] staticTextures;
    public Transform root;
    public string title = string.Empty;

    /// <summary>
    /// Holds at most one action per event type; registering again replaces the earlier one.
    /// </summary>
    readonly Dictionary<EventHandlerType, ManualEvent> manualEvents = new Dictionary<EventHandlerType, ManualEvent>();

    public class ManualEvent
    {
        readonly Window window;
        readonly Action<Window> action;
        public ManualEvent(Window window, Action<Window> action)
        {
            this.window = window;
            this.action = action;
        }
        public void Raise()
        {
            if (action != null) action(window);
        }
    }

    /// <summary>
    /// Action delegate on start of showing a window
    /// </summary>
    public event EventHandler<Window> OnShowStart;

    /// <summary>
    /// Action delegate on start of hiding a window
    /// </summary>
    public event EventHandler<Window> OnHideStart;

    /// <summary>
    /// Action delegate on showing of a window
    /// </summary>
    public event EventHandler<Window> OnShowEnd;

    /// <summary>
    /// Action delegate on hiding of a window
    /// </summary>
    public event EventHandler<Window> OnHideEnd;

    /// <summary>
    /// Action delegate on event
    /// </summary>
    public event EventHandler<Window, TBComponent> OnEvent;

    /// <summary>
    /// External event delegate.
    /// </summary>
    public event EventHandler<Window, object> OnManualEvent;

    /// <summary>
    /// Here TBComponent is only a type parameter name and not the TBComponent class.
    /// </summary>
    public delegate void EventHandler<T>(T sender) where T : Window;

    public delegate void EventHandler<T1, TBComponent>(T1 sender, TBComponent eventer) where T1 : Window;

    public string GetTitle()
    {
        return this.title;
    }

    public ME.Windows.WindowType GetWindowType()
    {
        return this.windowType;
    }

    /// <summary>
    /// Returns the first module whose name matches, or null if none does; modules that do not
    /// override GetName all match "All".
    /// </summary>
    public WindowModule GetModule(string name)
    {

        for (int i = 0; i < this.settings.windowModules.Length; i++)
        {
            if (this.settings.windowModules[i].module.GetName() == name)
            {
                return this.settings.windowModules[i].module;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike GetModule, this changes every module with a matching name, not just the first.
    /// </summary>
    public void SetModuleActive(string name)
    {

        for (int i = 0; i < this.settings.windowModules.Length; i++)
        {
            if (this.settings.windowModules[i].module.GetName() == name)
            {
                this.settings.windowModules[i].module.SetActive();
            }
        }
    }

    public void SetModuleInactive(string name)
    {

        for (int i = 0; i < this.settings.windowModules.Length; i++)
        {
            if (this.settings.windowModules[i].module.GetName() == name)
            {
                this.settings.windowModules[i].module.SetInactive();
            }
        }
    }

    public void TurnOffUIEvents()
    {

        if (this.uiCamera != null)
        {
            this.uiCamera.enabled = false;
        }
    }

    public void TurnOnUIEvents()
    {

        if (this.uiCamera != null)
        {
            this.uiCamera.enabled = true;
        }
    }

    public void RegisterEvent(EventHandlerType type, Action<Window> action)
    {
        var eventHandler = new ManualEvent(this, action);
        if (this.manualEvents.ContainsKey(type)) this.manualEvents[type] = eventHandler;
        else this.manualEvents.Add(type, eventHandler);
    }

    public ManualEvent GetEvent(EventHandlerType type)
    {
        ManualEvent result = null;
        this.manualEvents.TryGetValue(type, out result);
        return result;
    }

    void OnPitchHide(Vector2 fingerPos1, Vector2 fingerPos2)
    {

        this.Hide();
    }

    /// <summary>
    /// Sets windows alpha.
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetAlpha(float value)
    {
        foreach (UIPanel panel in this.panels)
        {
            panel.alpha = value;
        }

        foreach (UIPanel panel in this.panelsInner)
        {
            panel.alpha = value;
        }

        foreach (Settings.WindowModuleInit module in this.settings.windowModules)
        {
            // Modules that are unavailable for the current source object keep their own alpha.
            if (module.module.IsAvailable(this.fromObjectSystem) == false) continue;

            module.module.SetAlpha(value);
        }
    }

    public void Init( ME.Windows.WindowType windowType, object fromObject )
    {
        // Init runs once; later calls, including the one in Show, keep the first window type and
        // source object.
        if ( inited ) return;

        this.windowType = windowType;
        this.fromObjectSystem = fromObject;
        this.InitOther();

        inited = true;
    }

    void InitOther()
    {
        // Modules have to be set up before their OnInit calls below, because InitModules puts the
        // results of ME.Windows.InitModule in place of the array entries.
        settings.InitModules(this, this.fromObjectSystem);
        foreach (Settings.WindowModuleInit module in settings.windowModules)
        {
            if (module.module == null) continue;
            if (!module.module.IsAvailable(this.fromObjectSystem)) continue;
            module.module.OnInit(this);

            // The overload that takes the source object only runs when one is present, and always
            // after the plain OnInit.
            if (this.fromObjectSystem != null) module.module.OnInit(this, this.fromObjectSystem);
        }

        foreach (var evt in settings.windowEvents)
        {
            if (evt == null) continue;
            evt.OnInit(this);
            if (this.fromObjectSystem != null) evt.OnInit(this, this.fromObjectSystem);
        }

        // When animate is off both waits are zero, so the show and hide coroutines move on after a
        // single frame.
        showTime = (settings.animate == true) ? settings.showSpeed : 0f;
        hideTime = (settings.animate == true) ? settings.hideSpeed : 0f;
    }

    /// <summary>
    /// Shows window with animation.
    /// </summary>
    public void Show()
    {
        this.Init(this.windowType, this.fromObjectSystem);
        StartCoroutine(ShowInternal());
    }

    IEnumerator ShowInternal()
    {
        // Order matters: listeners hear the start before the animation, and control taps are
        // subscribed before the wait.
        if (OnShowStart != null) OnShowStart(this);

        // Apply animation at start
        settings.ApplyOnShowStart(this);

        // Subscribe events
        settings.SubscribeEvents(this);

        // Wait for animation complete
        yield return new WaitForSeconds(showTime);

        // Apply animation at end
        settings.ApplyOnShowEnd(this);

        // Callback
        if (OnShowEnd != null) OnShowEnd(this);

        // A timed window starts its countdown only once the show animation has finished, so its
        // lifetime on screen is showTime plus time.
        if (settings.type == Settings.Type.Timed)
        {
            // Wait time, then hide
            Hide(settings.time);
        }
    }

    /// <summary>
    /// Delegate for more comfortable user action.
    /// </summary>
    /// <param name="evt">Eventer.</param>
    public void Hide(TBComponent evt)
    {
        this.Hide();
    }

    /// <summary>
    /// Hide with animation. Wait "delay" seconds
    /// </summary>
    /// <param name="delay">Delay.</param>
    public void Hide(float delay)
    {
        StartCoroutine(HideInternal(delay));
    }

    /// <summary>
    /// Hide window with animation.
    /// </summary>
    public void Hide()
    {
        StartCoroutine(HideInternal());
    }

    IEnumerator HideInternal(float delay = 0f)
    {
        // The manager hears about the hide at once, before any delay.
        ME.Windows.OnWindowHideStart(this);

        // Negative delays are treated as zero.
        if (delay < 0f) delay = 0f;
        if (delay > 0f)
        {
            yield return StartCoroutine(this.WaitForSecondsFixed(delay));
        }

        // Apply animation at start
        settings.ApplyOnHideStart(this);

        // Callback
        if (OnHideStart != null) OnHideStart(this);

        // Wait required time
        yield return new WaitForSeconds(hideTime);

        // OnHideEnd runs before ApplyOnHideEnd destroys the game object, so handlers can still
        // reach the window.
        if (OnHideEnd != null) OnHideEnd(this);

        // End
        settings.ApplyOnHideEnd(this);

        // Unsubscribe
        settings.UnsubscribeEvents(this);
    }

    public void SendEvent(object obj)
    {
        if (OnManualEvent != null) OnManualEvent(this, obj);
    }

    /// <summary>
    /// Send event to see external eventer's system
    /// </summary>
    /// <param name="evt">TBTap event object.</param>
    public void SendEvent(TBTap evt)
    {

        if (OnEvent != null)
        {
            OnEvent(this, evt);
        }
        else
        {
            // Taps with no listener hide the window only when hideOnNullEvent is set.
            if (settings.hideOnNullEvent)
                this.Hide();
        }
    }

    /// <summary>
    /// Arrange all buttons-controls around position by circle
    /// </summary>
    /// <param name="position">Position, center of circle.</param>
    /// <param name="radius">Radius, distance from center of circle.</param>
    /// <param name="angle">Angle, control distance from each another in radians.</param>
    public void ArrangeButtonsByCircle(Vector2 position, float radius, float angle)
    {
        Vector2 newPosition = Vector2.zero;
        // Places controls evenly around a circle; each control's z is set to 0.
        int count = this.settings.events.Length;
        for (int i = 0; i < count; i++)
        {
            newPosition = position + MathX.ArrangeByCircle(i, count, angle, radius, 0f);
            this.settings.events[i].transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0f);
        }
    }

    [Serializable]
    public class Settings
    {
        public enum Type { Manual, Timed }

        /// <summary>
        /// Type of window.
        /// </summary>
        public Type type;

        // Fields

        public bool registerCameraEvents = true;

        /// <summary>
        /// If type is timed, the window lives this many seconds and then hides automatically.
        /// </summary>
        public float time;

        /// <summary>
        /// Should animate
        /// </summary>
        public bool animate = true;

        /// <summary>
        /// The speed of showing.
        /// </summary>
        public float showSpeed = 1;

        /// <summary>
        /// The speed of hiding.
        /// </summary>
        public float hideSpeed = 1;

        /// <summary>
        /// Set true if child windows require unique depth
        /// </summary>
        public bool depthIsStatic;

        /// <summary>
        /// Hide window, if nod event defined, but Hide() method will ignored everytime, because 
        /// Event delegate has been called
        /// </summary>
        public bool hideOnNullEvent;

        /// <summary>
        /// The window animations.
        /// </summary>
        public WindowAnimation[] windowAnimations;

        /// <summary>
        /// The window events.
        /// </summary>
        public WindowEvent[] windowEvents;

        public WindowModuleInit[] windowModules;

        /// <summary>
        /// Animation tween generator, which controls window animations  
        /// </summary>
        public ME.Tweener animationTweener;

        [Serializable]
        public class WindowModuleInit
        {
            public WindowModule module;
            /// <summary>
            /// Depth passed to ME.Windows.InitModule when the module is set up.
            /// </summary>
            public float depth = -50f;
        }

        /// <summary>
        /// List of controls
        /// </summary>
        public TBComponent[] events;

        public void InitModules(Window window, object fromObject)
        {
            if (this.windowModules != null)
            {
                foreach (WindowModuleInit module in this.windowModules)
                {
                    if (module.module.IsAvailable(fromObject) == false)
                        continue;
                    // Each initialised module takes the place of its prefab in its own slot;
                    // unavailable modules are skipped and keep theirs.
                    module.module = ME.Windows.InitModule(window, module.module, module.depth);
                }
            }
        }

        public void ApplyOnShowStart(Window window)
        {

            this.StartAnimation(window, true);
        }

        public void ApplyOnShowEnd(Window window)
        {

            this.EndAnimation(window, true);
        }

        public void ApplyOnHideStart(Window window)
        {
            this.StartAnimation(window, false);
        }

        public void ApplyOnHideEnd(Window window)
        {

            this.EndAnimation(window, false);
            // Finishing a hide always destroys the window's game object.
            UnityEngine.Object.Destroy(window.gameObject);
        }

        public void SubscribeEvents(Window win)
        {

            if (this.events != null && this.events.Length > 0)
            {
                // Every control is cast to TBTap, so any other TBComponent type in events throws
                // here.
                foreach (TBTap evt in this.events)
                {
                    evt.OnTap += win.SendEvent;
                }
            }
        }

        public void UnsubscribeEvents(Window win)
        {

            if (this.events != null && this.events.Length > 0)
            {
                foreach (TBTap evt in this.events)
                {
                    evt.OnTap -= win.SendEvent;
                }
            }
        }

        void StartAnimation(Window window, bool forward)
        {

            // With no tweener, no animation hooks run.
            if (this.animationTweener == null)
                return;

            #region Forward
            if (animate == true && forward == true)
            {

                // All animations get OnStart first, then the show or hide call, then OnEnd; these
                // hooks run in passes across every animation, not one animation at a time.
                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnStart(window, this.animationTweener);
                }

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnShow(window, this.showSpeed, this.animationTweener);
                }

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnEnd(window, this.animationTweener);
                }
            }
            #endregion

            if (animate == true && forward == false)
            {

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnStart(window, this.animationTweener);
                }

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnHide(window, this.hideSpeed, this.animationTweener);
                }

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnEnd(window, this.animationTweener);
                }
            }
        }

        void EndAnimation(Window window, bool forward)
        {

            if (this.animationTweener == null)
                return;

            #region Forward
            if (animate == true && forward == true)
            {

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnReset(window, this.animationTweener, forward);
                }
            }
            #endregion

            if (animate == true && forward == false)
            {

                foreach (WindowAnimation anim in this.windowAnimations)
                {
                    if (anim.IsSupported() == false) continue;

                    anim.OnReset(window, this.animationTweener, forward);
                }
            }
        }
    }
}
