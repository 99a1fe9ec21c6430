using UnityEngine;

/// <summary>
/// A police car: it drives in traffic or waits until the player hits it, then chases the player
/// with its siren on until it is wrecked.
/// </summary>
public class CopBotAi : MonoBehaviour
{
	public enum Mode
	{
		INTRAFFIC,
		WAITING,
		PURSUIT,
		DESTROYED
	}

	public Mode copMode = Mode.INTRAFFIC;
	public AudioSource siren;

	/// <summary>
	/// Starts the chase: the siren plays, this cop becomes the pursuing one and the direction arrow
	/// shows.
	/// </summary>
	public void StartWorking()
	{
		copMode = Mode.PURSUIT;
		if (siren != null)
		{
			siren.Play();
		}
		TrafficGenerator.instance.currentPursuitCop = this;
		if (CopDirectionVFX.instance != null)
		{
			CopDirectionVFX.instance.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		// A wrecked cop no longer chases.
		if (copMode == Mode.DESTROYED && TrafficGenerator.instance != null && TrafficGenerator.instance.currentPursuitCop == this)
		{
			TrafficGenerator.instance.currentPursuitCop = null;
		}
	}
}
