/*
 * Restarts the particle effect from the beginning on each press down.
 */
using UnityEngine;

public class VFXButtonClick : MonoBehaviour {

	public ParticleSystem effect;

    void  OnPress(bool press) {
        if (press) {  
            effect.Stop();
            effect.Play();

        }
    }
}
