/*
 * On click, deactivates every object in toDisable, then activates toEnable, so toEnable ends
 * active even if it is also listed.
 */
using UnityEngine;

public class changeCarFakeButton : MonoBehaviour {
	
	public GameObject toEnable;
	public GameObject[] toDisable;
	
	void OnClick(){
		foreach(GameObject obj in toDisable){
			obj.SetActive(false);
		}
		toEnable.SetActive(true);
	}
	
	void Update(){
		
	}
}
