using UnityEngine;

/// <summary>
/// Base of the game's Toolbox buttons: they get finger down/up through RaiseFingerDown and
/// RaiseFingerUp (overridden) and may set themselves up in Start.
/// </summary>
public class TBButton : TBComponent
{
	protected virtual void Start()
	{
	}
}
