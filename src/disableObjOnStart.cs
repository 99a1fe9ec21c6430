/*
 * Deactivates the object after time seconds, then removes itself so a later reactivation keeps the
 * object visible.
 */
using UnityEngine;

public class disableObjOnStart : MonoBehaviour {
	
    private float timer;
    public float time = 0.5f;

	void Start () {
	
	}

	void Update () {
        timer += Time.deltaTime;

        if ( timer > time )
        {
            gameObject.SetActive(false);
            Destroy(this);
        }
	}
}
