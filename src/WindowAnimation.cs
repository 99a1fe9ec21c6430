using UnityEngine;

/// <summary>
/// Window animation is a child class of MonoBehaviour, which will be called in window routine.
/// All methods in this class will be called immidiately after showing window, or before starting hiding window.
/// </summary>
public class WindowAnimation : MonoBehaviourExt
{
    /// <summary>
    /// Base hooks do nothing, and an animation is supported by default.
    /// </summary>
    public virtual void OnInit(Transform componentsStorage)
    {

    }
    /// <summary>
    /// Called at the end of a show (forward true) or a hide (forward false).
    /// </summary>
    public virtual void OnReset(Window window, ME.Tweener tweener, bool forward)
    {

    }

    public virtual void OnStart(Window window, ME.Tweener tweener)
    {

    }

    public virtual void OnEnd(Window window, ME.Tweener tweener)
    {

    }

    public virtual void OnShow(Window window, float time, ME.Tweener tweener)
    {

    }

    public virtual void OnHide(Window window, float time, ME.Tweener tweener)
    {

    }

    public virtual bool IsPostEffect()
    {

        return false;
    }

    public virtual bool IsSupported()
    {

        return true;
    }
}
