/*
 * Handles collisions for a cop car: scraping a road border plays looping sparks and scratch audio,
 * touching the car layer wakes the cop AI, and hard mob-layer hits wreck it through Destruct.
 * Update caches the velocity that OnCollisionEnter compares against, and once Destruct sets the
 * mode to DESTROYED, OnCollisionEnter returns before any mob or border handling.
 */
using UnityEngine;
using Holoville.HOTween;

public class CopCollide : MonoBehaviour
{
	public CarVisuals carvisual;
	public Collider bodyCollider;


	public AudioSource ScratchBodyAudio;
	public AudioSource WreckAudio;
	public AudioSource ExplosionAudio;
	public float criticalStrength = 35f;
	public float criticalDot = 0.7f;


	private Vector3 lastRigidBodyVelocity;
	
	private int roadlayer;
	private int moblayer;
	private int carlayer;
    public CopBotAi copAi;
    private bool isInScratch;
	private GroupBus ingamebus;
	private bool isTotal;

	private void Awake()
	{
		roadlayer = LayerMask.NameToLayer ("RoadBorder");
		moblayer = LayerMask.NameToLayer("MobLayer");
		carlayer = LayerMask.NameToLayer("Car");
		ingamebus = MasterAudio.GrabBusByName("DriveSounds");
		Init();
    }

	public void Init()
	{
		carvisual.sparksStayEffect.gameObject.SetActive(false);
		carvisual.sparksStayEffect.Stop();
	}

    private void Update()
    {
		// Cached every frame so that, inside OnCollisionEnter, it still holds the velocity from
		// before the impact changed it.
		lastRigidBodyVelocity = rigidbody.velocity;
		// Volumes follow the master level times the DriveSounds bus volume, e.g. 0.8 × 0.5 gives
		// 0.4.
		ScratchBodyAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume;
		WreckAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume;
		ExplosionAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume;
	}

	private void OnCollisionStay(Collision collision)
	{
		var sqrMag = collision.relativeVelocity.sqrMagnitude;
		if (collision.gameObject.layer == roadlayer)
		{
			// Upward velocity is dropped and spin zeroed while touching the border, so the car
			// slides along it instead of riding up or rotating off it.
			Vector3 vel = rigidbody.velocity;
			if (vel.y > 0)
			{
				vel.y = 0f;
			}
			rigidbody.velocity = vel;
			rigidbody.angularVelocity = Vector3.zero;
			if (!isInScratch)
			{
				isInScratch = true;
				carvisual.sparksStayEffect.gameObject.SetActive(true);	
				carvisual.sparksStayEffect.Play();
				ScratchBodyAudio.Play();
			}
			
			foreach (var c in collision.contacts)
			{
				if (c.thisCollider == bodyCollider)
				{
                    carvisual.sparksStayEffect.transform.position = c.point;
					// Emission grows with squared relative speed: at 20 units/s it is 400 / 30 ≈
					// 13.3, and from about 54.8 units/s on it caps at 100.
					float emission =  Mathf.Min(sqrMag / 30f, 100f);
                    carvisual.sparksStayEffect.emissionRate = emission;
				}
					
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == carlayer)
		{
			// Any contact with the car layer starts a cop that is still in traffic or waiting.
			if (copAi.copMode == CopBotAi.Mode.INTRAFFIC || copAi.copMode == CopBotAi.Mode.WAITING)
			{
					copAi.StartWorking();
			}
		}

		if (copAi.copMode == CopBotAi.Mode.DESTROYED)
		{
			return;
		}
		
		if (collision.gameObject.layer == moblayer)
		{
			float sqrAngularVelocity = rigidbody.angularVelocity.sqrMagnitude;
			float colDot = Vector3.Dot(collision.transform.forward, transform.forward);
			float velDot = Vector3.Dot(lastRigidBodyVelocity.normalized, rigidbody.velocity.normalized);
			float dot = Vector3.Dot(transform.forward, collision.contacts[0].normal);
			// Wreck when the other object faces the same way within about 37 degrees and the first
			// contact normal is nearly opposite this car's forward.
			if (colDot > 0.8f && dot < -0.85f)
			{
				isTotal = true;
			}

			
			// A velocity direction turned by more than 120 degrees since the last frame also
			// counts as a wreck.
			if (!isTotal && velDot < -0.5f)
			{
				isTotal = true;
			}

			// Squared angular speed above 25 means spinning faster than 5 radians per second.
			if (sqrAngularVelocity > 25f)
			{
				isTotal = true;
			}

			if (isTotal)
			{
				Destruct(collision);
			}
			else
			{
				// Non-fatal hits play the sound only above 2 units per second.
				if (rigidbody.velocity.sqrMagnitude > 4f)
				{
					MasterAudio.PlaySoundAndForget("Hit", 1f, Time.timeScale);
				}

					if (carvisual!=null && carvisual.sparksEffect!=null)
					{
						carvisual.sparksEffect.transform.position = collision.contacts[0].point;
						carvisual.sparksEffect.Play();
					}
			}

			isTotal = false;
		}

		if (collision.gameObject.layer == roadlayer)
		{
			isInScratch = true;
			carvisual.sparksStayEffect.gameObject.SetActive(true);
			carvisual.sparksStayEffect.Play();
			ScratchBodyAudio.Play();
		}
	}


	public void Destruct(Collision _collision = null)
    {
		isTotal = true;
		WreckAudio.Play();
		ExplosionAudio.Play();
		copAi.copMode = CopBotAi.Mode.DESTROYED;
        copAi.siren.Stop();

		if (carvisual != null && carvisual.crashEffect != null)
		{
			if (_collision != null)
			{
				carvisual.crashEffect.transform.position = _collision.contacts[0].point;
			}
			else
			{
				// Without a collision, as when called from other scripts, the effect is placed two
				// units ahead of the car.
				carvisual.crashEffect.transform.position = transform.position+transform.forward * 2f;
			}
			carvisual.crashEffect.Play();
		}

		if (CopDirectionVFX.instance != null)
		{
			var go = CopDirectionVFX.instance.gameObject;

			if (go != null)
			{
				go.SetActive(false);
			}
		}
    }

	private void OnCollisionExit(Collision _collision)
    {
        if (_collision.gameObject.layer == roadlayer)
        {
            isInScratch = false;
            carvisual.sparksStayEffect.Stop();

            ScratchBodyAudio.Stop();
        }
        
	}
}
