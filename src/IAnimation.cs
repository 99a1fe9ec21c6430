using System;
using UnityEngine;

/// <summary>
/// One step of the finish screen: StartAnimation plays it and AnimationFinished tells when it is
/// done. The steps are chained through next; the one with playOnStart begins the chain.
/// </summary>
public abstract class IAnimation : MonoBehaviour
{
	public IAnimation next;
	public bool playOnStart;

	public abstract event Action<IAnimation> AnimationFinished;

	public abstract void StartAnimation();

	protected virtual void Start()
	{
		if (next != null)
		{
			AnimationFinished += animation => next.StartAnimation();
		}
		if (playOnStart)
		{
			StartAnimation();
		}
	}
}
