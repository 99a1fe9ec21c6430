/*
 * Keeps the object on the LayerName layer, resolved in Start and re-applied whenever it changes.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour {
    public string LayerName;
    private int layer;

	void Start () {
        layer = LayerMask.NameToLayer(LayerName);
        gameObject.layer = layer;
	}
	
	void Update () {
        if (gameObject.layer != layer)
            gameObject.layer = layer;
	}
}
