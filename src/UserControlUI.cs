/*
 * Keeps this object active only when its control type matches the configured one.
 */
using UnityEngine;
using ME;   

public class UserControlUI : MonoBehaviour
{
    public Constants.ControllType type;

	void Start ()
	{
	    if (Constants.Default.controllType != type)
		{
		    this.gameObject.SetActive(false);
		    return;
		}

	    this.gameObject.SetActive(true);
	}
	
}
