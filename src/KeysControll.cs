/*
 * Turns arrow-key presses into a smoothed steering value: each turn or release kills the running
 * tween and starts a HOTween on newTranslation, which Update copies into the local player's
 * SteerInput along with space-bar drift braking and optional automatic gas. The static instance
 * lets on-screen buttons drive the same turn and release calls.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class KeysControll : MonoBehaviour 
{

	public static KeysControll instance;
	public float newTranslation;
	private Tweener tweener;
	private float timeToTween = 1f;
	public float strength = 1f;
	public bool autoGas = true;
	private void Start()
	{
		// The component is disabled outside keys control, but instance is still assigned below, so
		// other scripts can call its methods.
		if (Constants.Default.controllType != Constants.ControllType.KEYS)
		{
			enabled = false;
		}
		float sensitivity = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
		// The saved sensitivity, default 0.5, is passed with the 0..1 and 1..3.8 ranges to give
		// the full-turn steering target.
		strength = GameSystem.mapRange(0f, 1f, 1f, 3.8f, sensitivity);
		instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}

	}

	public void TurnRight()
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		
		tweener = HOTween.To(this, timeToTween, new TweenParms().Prop("newTranslation", strength));
	}
	
	public void TurnLeft()
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		
		tweener = HOTween.To(this, timeToTween, new TweenParms().Prop("newTranslation", -strength));
	}
	
	public void Release()
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		
		// Returning to centre takes twice as long as turning, two seconds against one.
		tweener = HOTween.To(this, timeToTween * 2f, new TweenParms().Prop("newTranslation", 0));
	}

	public void Reset()
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		newTranslation = 0f;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			TurnLeft();
		}

		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			TurnRight();
		}

		// Release only when the lifted arrow is not still backed by the opposite one being held.
		if (Input.GetKeyUp(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow) ||
		    Input.GetKeyUp(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow))
		{
			Release();
		}

		if (Input.GetKey(KeyCode.Space))
		{
			LocalPlayer.instance.userInput.DriftBrakesInput = 1f;
		}
		else
		{
			LocalPlayer.instance.userInput.DriftBrakesInput = 0f;	
		}
		LocalPlayer.instance.userInput.SteerInput = newTranslation;

		if (autoGas)
		{
			LocalPlayer.instance.userInput.GasInput = 1f;
		}
	}

	private void LateUpdate()
	{
		// Runs after Update, so in the editor or Windows player the up arrow can add gas and the
		// down arrow sets brakes.
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			if (autoGas || Input.GetKey(KeyCode.UpArrow))
			{
				LocalPlayer.instance.userInput.GasInput = 1f;
			}

			if (Input.GetKey(KeyCode.DownArrow))
			{
				LocalPlayer.instance.userInput.BrakesInput = 1f;
			}
			else
			{
				LocalPlayer.instance.userInput.BrakesInput = 0f;
			}
		}
	}


}
