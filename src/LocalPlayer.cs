using UnityEngine;

/// <summary>
/// The local player's car: its motor and the input that the touch and key controls write and the
/// motor reads.
/// </summary>
public class LocalPlayer : MonoBehaviour
{
	public class UserInput
	{
		public float SteerInput;
		public float GasInput;
		public float BrakesInput;
		public float DriftBrakesInput;
		public bool NitroInput;
	}

	public static LocalPlayer instance;

	public PlayerCarMotor motor;
	public UserInput userInput = new UserInput();

	void Awake()
	{
		instance = this;
		if (motor == null)
		{
			motor = GetComponent<PlayerCarMotor>();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
