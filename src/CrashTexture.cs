using UnityEngine;

// Attach it to sprite (with UITexture component) to animate glass

public class CrashTexture : MonoBehaviour {

	void Start () {
        // Without a GamePlayManager nothing is registered.
        if (GamePlayManager.instance == null)
        {
            return;
        }
	    UITexture texture = GetComponent<UITexture>();
        GamePlayManager.instance.glassTexture = texture;
	}
}
