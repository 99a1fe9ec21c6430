/*
 * Sets x and y scale once from the main camera's aspect ratio, leaving z at 1.
 */
using UnityEngine;

public class SpawnPicksScaler : MonoBehaviour {

    public float scale_4x3 = 0.71f;
    public float scale_16x9 = 0.71f;
    public float scale_16x10 = 0.71f;

	void Awake () {
        float ar = Camera.main.aspect;

        float scaleToApply = 1.0f;
        // Aspect below 1.4, such as 1.33, takes scale_4x3; 1.4 up to 1.7, such as 1.6, takes
        // scale_16x9; 1.7 and above takes scale_16x10.
        if (ar < 1.4f)
        {
            scaleToApply = scale_4x3;
        }
        else
            if (ar < 1.7f)
            {
                scaleToApply = scale_16x9;
            }
            else
            {
                scaleToApply = scale_16x10;
            }

        Vector3 newScale = Vector3.one;
        newScale.x = scaleToApply;
        newScale.y = scaleToApply;

        transform.localScale = newScale;
	}
	
}
