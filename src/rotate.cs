/*
 * Spins the object about the axis each frame, in degrees per second.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{
    public Vector3 axis;
    [Range(0, 100)]
    public float Range;
    private float offset;

    private void Start()
    {
        if (Range > 0)
        {
            // Example: Range 50 gives a fixed factor between -5 and 5, so speed and direction vary
            // per object.
            this.offset = Random.Range(-Range, Range) / 10;
        }
    }

    private void LateUpdate()
	{
	    if (Range > 0)
	    {
            this.transform.Rotate(this.axis * this.offset * Time.deltaTime);
        } else {
            this.transform.Rotate(this.axis * Time.deltaTime);
        }
	}
}
