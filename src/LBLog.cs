using System;
using UnityEngine;

/// <summary>
/// Logging wrapper.
/// </summary>
public static class LBLog
{
	public static void LogWarning(Exception e)
	{
		Debug.LogWarning(e);
	}
}
