using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
public static int maxThreads = 4;
private static int numThreads;
private static Loom instance;
private int count;

//This is the main thread's work queue.
private static readonly List<Action> actions = new List<Action>();
	
public static Loom Instance
{
    get
    {
        if (instance == null)
        {
            // Found lazily in the scene; if none exists, instance stays null and the static
            // download methods throw when they use it.
            instance = FindObjectOfType<Loom>();
        }
        return instance;
    }
}

public delegate void WWWCallback(Result<string> result);

public static void Download(string url, Action<WWW> callback, IEnumerable<KeyValuePair<string, string>> parameters = null)
{
    Instance.StartCoroutine(Instance.DownloadIEnumerator(url, callback, parameters));
}

public static void Download(string url, IEnumerable<KeyValuePair<string, string>> parameters, WWWCallback callback)
{
    Instance.StartCoroutine(Instance.DownloadIEnumerator(url, parameters, callback));
}

private IEnumerator DownloadIEnumerator(string url, Action<WWW> callback, IEnumerable<KeyValuePair<string, string>> parameters = null)
{
    WWWForm form = null;
    if (parameters != null)
    {
        form = new WWWForm();
        foreach (var parameter in parameters)
        {
            form.AddField(parameter.Key, parameter.Value);
        }
    }

    WWW www = form == null ? new WWW(url) : new WWW(url, form);
    yield return www;

    // This overload passes the raw WWW on even when it carries an error.
    callback.CallCallback(www);
}

private IEnumerator DownloadIEnumerator(string url, IEnumerable<KeyValuePair<string, string>> parameters, WWWCallback callback)
{
    WWWForm form = null;
    if (parameters != null)
    {
        form = new WWWForm();
        foreach (var parameter in parameters)
        {
            form.AddField(parameter.Key, parameter.Value);
        }
    }

    WWW www = form == null ? new WWW(url) : new WWW(url, form);
    yield return www;

    if (!www.isDone || !string.IsNullOrEmpty(www.error))
    {
        Handle(null, www.error, callback);
    }
    else
    {
        Handle(www.text, www.error, callback);
    }
}

static void Handle(string response, string error, WWWCallback callback)
{
    if (callback == null)
    {
        return;
    }
    // A non-empty error takes precedence, and the callback then gets a null value.
    if (!string.IsNullOrEmpty(error))
    {
        callback(new Result<string>(null, error));
        return;
    }
    callback(new Result<string>(response, null));
}

public static void QueueOnMainThread(Action action)
{
    lock (actions)
    {
        actions.Add(action);
    }
}

public static Thread RunAsync(Action action)
{
    // Waits on the calling thread in 1 ms sleeps until a slot frees up.
    while (numThreads >= maxThreads)
    {
        Thread.Sleep(1);
    }
    Interlocked.Increment(ref numThreads);
    ThreadPool.QueueUserWorkItem(RunAction, action);
    // Callers receive no Thread object, because the work goes to the pool.
    return null;
}

private static void RunAction(object action)
{
    try
    {
        ((Action) action)();
    }
    finally
    {
        // Decremented in finally so that an action which throws still frees its slot.
        Interlocked.Decrement(ref numThreads);
    }
}

void Update()
{
    // The count is read without the lock to skip locking on empty frames; an action added just
    // afterwards is run next frame.
    if (actions.Count <= 0)
    {
        return;
    }
    Action[] actionsToExecute;
    lock (actions)
    {
        // The queue is copied and cleared under the lock and then run outside it, so actions can
        // queue more work without deadlocking; that work runs next frame.
        actionsToExecute = actions.ToArray();
        actions.Clear();
    }
    foreach (var action in actionsToExecute)
    {
        action();
    }
}
}
