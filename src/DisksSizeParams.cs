/*
 * Holds front and rear disk sizes as public fields, each 0.85 by default.
 */
using UnityEngine;

public class DisksSizeParams : MonoBehaviour {

    public float frontSize = 0.85f;
    public float rearSize = 0.85f;
	
}
