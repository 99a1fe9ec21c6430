// Stand-in for Unity 4's UnityEngine.KeyCode, RuntimePlatform, LayerMask and small physics/space enums (no engine here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player, MetroPlayerX86, BlackBerryPlayer, WebGLPlayer }

	public enum Space { World, Self }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	[Serializable]
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Car", 8 }, { "MobLayer", 9 }, { "RoadBorder", 10 }, { "Window", 11 } };
		public int value;
		/// <summary>
		/// Layer names come from this fixed table, whereas Unity reads them from the project's
		/// layer settings.
		/// </summary>
		public static int NameToLayer(string name) => name != null && layers.TryGetValue(name, out int l) ? l : -1;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}
}
