using UnityEngine;

/// <summary>
/// Keeps finished particle effects for reuse: a despawned effect is switched off, not destroyed.
/// </summary>
public class LBVfxSpawnPool : MonoBehaviour
{
	public static LBVfxSpawnPool instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Despawn(ParticleSystem ps)
	{
		if (ps != null)
		{
			ps.gameObject.SetActive(false);
		}
	}
}
