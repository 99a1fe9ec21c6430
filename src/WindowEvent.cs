using UnityEngine;

/// <summary>
/// Window event is a child class of MonoBehaviour, which will be called in window routine.
/// Its methods are invoked when the window starts and ends showing and hiding.
/// </summary>
public class WindowEvent : MonoBehaviourExt
{
    private Window window;
    private bool inited;

    public void OnInit(Window window)
    {
        this.window = window;
        this.Init_INTERNAL();
        this.OnInit();
    }

    public void OnInit(Window window, object fromObject)
    {
        this.window = window;
        this.Init_INTERNAL();
        this.OnInit(fromObject);
    }

    void Init_INTERNAL()
    {
        // Handlers are attached only once, even though OnInit may be called twice when there is a
        // source object.
        if (this.inited == true) return;

        this.window.OnShowStart += OnShowStart;
        this.window.OnShowEnd += OnShowEnd;
        this.window.OnHideStart += OnHideStart;
        this.window.OnHideEnd += OnHideEnd_INTERNAL;

        this.inited = true;
    }

    /// <summary>
    /// Unsubscribes from the stored window, so a later OnInit subscribes again; the window
    /// parameter goes unused.
    /// </summary>
    void DeInit_INTERNAL(Window window)
    {
        this.window.OnShowStart -= this.OnShowStart;
        this.window.OnShowEnd -= this.OnShowEnd;
        this.window.OnHideStart -= this.OnHideStart;
        this.window.OnHideEnd -= this.OnHideEnd_INTERNAL;
        this.inited = false;
    }

    public Window GetWindow()
    {
        return this.window;
    }

    /// <summary>
    /// The subclass hook runs first and then everything is unsubscribed, so an event gets no
    /// further callbacks once the hide has finished.
    /// </summary>
    private void OnHideEnd_INTERNAL(Window window)
    {

        this.OnHideEnd(window);
        this.DeInit_INTERNAL(window);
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

    public virtual void OnShowEnd(Window window)
    {

    }

    public virtual void OnHideStart(Window window)
    {

    }

    public virtual void OnHideEnd(Window window)
    {

    }

}
