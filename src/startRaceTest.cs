/*
 * Button whose click only logs a deprecation warning.
 */
using UnityEngine;
using ME;
using ME.Components;

public class startRaceTest : MonoBehaviour
{

    void Start ()
    {
	
	}
	
	
    void  OnClick() {
        Debug.LogWarning("deprecated network LOAD code!"); 
        }
}
