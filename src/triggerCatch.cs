/*
 * Logs a warning naming each collider that enters this object's trigger.
 */
using UnityEngine;

public class triggerCatch : MonoBehaviour {
	
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
    {
        Debug.LogWarning("trig! " + other.gameObject.name);
    }
}
