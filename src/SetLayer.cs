using UnityEngine;

public class SetLayer : MonoBehaviour {
    public string LayerName;
    private int layermask;

	void Start () {
        layermask = LayerMask.NameToLayer(LayerName);
        gameObject.layer = layermask;
	}
	
	/// <summary>
	/// Puts the layer back each frame if something else changed it.
	/// </summary>
	void Update () {
        if (gameObject.layer != layermask)
            gameObject.layer = layermask;
	}
}
