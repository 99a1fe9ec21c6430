using UnityEngine;

/// <summary>A garage slot pop-up; at most one is open, and the back button closes it.</summary>
public class SlotVector : MonoBehaviour
{
	public static bool _active;
	static SlotVector current;

	void OnEnable ()
	{
		current = this;
		_active = true;
	}

	void OnDisable ()
	{
		if (current == this) {
			current = null;
			_active = false;
		}
	}

	public static void HideCurrent ()
	{
		current.gameObject.SetActive (false);
	}
}
