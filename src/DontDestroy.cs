/*
 * Keeps its game object alive across scene loads from its first frame on.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	
	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}
}
