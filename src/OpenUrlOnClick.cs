/*
 * Opens urlString through Application.OpenURL when the object receives an NGUI click.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour
{
    public string urlString = "http://";

	void Start () {
	
	}
	
	void OnClick () {		
	    Application.OpenURL( urlString );
	}
}
