using UnityEngine;

/// <summary>
/// Включать объект только для определенной платформы.
/// </summary>
public class PlatformEnabler : MonoBehaviour
{
	public RuntimePlatform platform;
	public bool on;
	
	void Start() 
	{
		// on chooses whether the object is shown on the matching platform or on all others.
		if (Application.platform == platform) {
			gameObject.SetActive(on);
		} else {
			gameObject.SetActive(!on);
		}
	}
}
