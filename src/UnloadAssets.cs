/*
 * Calls the assets loader's unload at start, or from the context menu.
 */
using UnityEngine;

public class UnloadAssets : MonoBehaviour {


    [ContextMenu("Unload right now")]
	void Start () {
           AssetsLoader.Unload();
	}

    
}
