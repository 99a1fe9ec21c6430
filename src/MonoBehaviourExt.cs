using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base MonoBehaviour of the ME framework: a destroy event, real-time waits and a typed Instantiate.
/// </summary>
public class MonoBehaviourExt : MonoBehaviour
{
	/// <summary>
	/// What GameObjectExt.SetParent keeps; Default resets position, rotation and scale.
	/// </summary>
	[Flags]
	public enum ParentType
	{
		Default = 0,
		NoPosition = 1,
		NoRotation = 2,
		NoScale = 4
	}

	public event Action<MonoBehaviourExt> OnDestroyEvent;

	public static T Instantiate<T>(T original) where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.Instantiate(original);
	}

	protected virtual void OnDestroy()
	{
		OnDestroyEvent.CallCallback(this);
	}

	/// <summary>
	/// Waits in real time, so it also ends while Time.timeScale is 0.
	/// </summary>
	public IEnumerator WaitForSecondsFixed(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	public IEnumerator WaitAndCall(float seconds, Action action)
	{
		yield return StartCoroutine(WaitForSecondsFixed(seconds));
		action.CallCallback();
	}
}
