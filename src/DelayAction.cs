/*
 * Calls the callback once after a delay counted by GameSystem.WaitForRealSeconds; the static
 * instance is cleared only if it still points to this object.
 */
using UnityEngine;
using System.Collections;

public class DelayAction : MonoBehaviour {

    public static DelayAction instance;

    public System.Action callback;
    private float m_delay;

    void Start()
    {
        instance = this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void StartCounter(float delay)
    {
        m_delay = delay;
        StartCoroutine(WaitAndLoad());
    }

    IEnumerator WaitAndLoad()
    {
        yield return StartCoroutine(GameSystem.WaitForRealSeconds(m_delay));
        callback.CallCallback();
        yield return null;
    }



}
