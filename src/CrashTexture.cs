using UnityEngine;

// Attach it to sprite (with UITexture component) to animate glass

public class CrashTexture : MonoBehaviour {

	void Start () {
        // Without a GamePlayManager nothing is registered.
        if (GamePlayManager.instance == null)
        {
            return;
        }
        GamePlayManager.instance.glassTexture = GetComponent<UITexture>();
	}
}
