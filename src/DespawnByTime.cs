/*
 * Stops its particle effect and returns it to the shared pool once the set time has passed, 3
 * seconds by default.
 */
using UnityEngine;
public class DespawnByTime : MonoBehaviour {
	private ParticleSystem partice;
	private float timer;
	public float time = 3;
	
	void Start(){
		if(partice == null){
			partice = this.GetComponent<ParticleSystem>();
		}
	}
	void Update () {
		timer += Time.deltaTime;
		if(timer > time){
			// Resetting the timer lets a pooled object that is used again start counting from
			// zero.
			timer = 0;
			if(partice != null){
				partice.Stop();
			}
			LBVfxSpawnPool.instance.Despawn ( partice );
		}
	}
}
