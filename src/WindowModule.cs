using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Window module is a part of a window, initialised by the window and notified when it shows and hides.
/// </summary>
[ExecuteInEditMode]
public class WindowModule : MonoBehaviourExt
{
    /// <summary>
    /// Active by default; SetActive and SetInactive only flip this flag.
    /// </summary>
    bool isActive = true;
    public UIPanel[] panels;
    public float startDelay = 0f;

    Window window;
    bool inited;

    /// <summary>
    /// Sets alpha value for top panel. Will sets alpha for child panels too. 
    /// Used by animations.
    /// </summary>
    /// <param name="value">Value form 0f to 1f.</param>
    public void SetAlpha(float value)
    {
        // Only this module's own panels are changed; alpha runs from 0 to 1.
        foreach (UIPanel panel in this.panels)
        {
            panel.alpha = value;
        }
    }

    /// <summary>
    /// Called before OnInit(Window, object) method.
    /// </summary>
    /// <param name="window">Window object link.</param>
    public void OnInit(Window window)
    {
        this.window = window;
        Init_INTERNAL();
        OnInit_INTERNAL();
    }

    /// <summary>
    /// Called after OnInit(Window) method.
    /// </summary>
    /// <param name="window">Window object link.</param>
    public void OnInit(Window window, object fromObject)
    {
        // Does not set the window or subscribe, so it relies on OnInit(Window) running first, as
        // Window.InitOther does.
        OnInit_INTERNAL(fromObject);
    }

    void Init_INTERNAL()
    {
        if (this.inited == true) return;

        this.window.OnShowStart += OnShowStart_INTERNAL;
        this.window.OnHideEnd += OnHideEnd_INTERNAL;

        this.inited = true;
    }

    void DeInit_INTERNAL(Window window)
    {
        this.window.OnShowStart -= OnShowStart_INTERNAL;
        this.window.OnHideEnd -= OnHideEnd_INTERNAL;
        this.inited = false;
    }

    /// <summary>
    /// A subclass gets exactly one of its two OnInit overloads per call: the object one when there
    /// is a source object, otherwise the plain one.
    /// </summary>
    void OnInit_INTERNAL(object fromObject = null)
    {
        if (fromObject != null)
        {
            this.OnInit(fromObject);
        }
        else
        {
            this.OnInit();
        }
    }

    public void WaitForDelay(Action callback)
    {
        StartCoroutine(WaitForDelay_INTERNAL(callback));
    }

    System.Collections.IEnumerator WaitForDelay_INTERNAL(Action callback)
    {
        // Waits startDelay seconds of scaled time before running the callback; a null callback is
        // skipped.
        yield return new WaitForSeconds(this.startDelay);
        if (callback != null) callback();
    }

    void OnShowStart_INTERNAL(Window window)
    {
        this.OnShowStart(window);
    }

    void OnHideEnd_INTERNAL(Window window)
    {
        this.OnHideEnd(window);
        // Handlers are removed after the hide ends; calling OnInit again subscribes them again.
        this.DeInit_INTERNAL(window);
    }

    public Window GetWindow()
    {
        return this.window;
    }

    public bool IsActive()
    {
        return this.isActive;
    }

    /// <summary>
    /// Whether this window module available to avoid spawning some weird windows with no data
    /// Warning. If window module not avaiable, him just ignored and will not be present in "modules".
    /// It will not sent/receive any messages, and will not contain any mentioning by module/package.
    /// If you need a window module to indicate some errors (for example user have no clothes -
    /// you send an error package with module "Error" and not add "Avoid" interface, moreover you may send module "Blank" for
    /// visual representations.
    /// 
    /// Of course a singular module can check itself whether the data is available (for example, when a event comes), 
    /// but in such case the module must correctly handle the "null" onInit event.
    /// </summary>
    /// <param name="fromObject">Sended object, by ShowWindow(window, object) event</param>
    /// <returns>Whether this window module available.</returns>
    public virtual bool IsAvailable(object fromObject)
    {
        // Modules that return false here are skipped when the window sets up modules, sets alpha
        // and starts.
        return true;
    }

    public virtual string GetName()
    {
        // Shared default name, so modules that do not override it match each other by name.
        return "All";
    }

    public void SetActive()
    {

        this.isActive = true;
    }

    public void SetInactive()
    {

        this.isActive = false;
    }

    public virtual void OnInit()
    {

    }

    public virtual void OnInit(object fromObject)
    {

    }

    public virtual void OnShowStart(Window window)
    {

    }

    public virtual void OnHideEnd(Window window)
    {

    }
}
