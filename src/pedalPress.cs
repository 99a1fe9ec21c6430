/*
 * Touch pedal that sets the local player's gas or brake input to 1 while held and back to 0 on
 * release; LEFT and RIGHT only swap graphics here.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;

public class pedalPress : MonoBehaviour
{
	public PedalType pedalType;
	public TBFingerDown tb_down;
	public TBFingerUp tb_up;
	public bool useOnOffGraphics;
	public string spriteName;
	public UISprite sprite;

	public enum PedalType
	{
		THROTTLE,
		BRAKE,
		LEFT,
		RIGHT
	}
	
	public void OnEnable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown +=OnFingerDown;
		}
		if (tb_up != null)
		{
			tb_up.OnFingerUp +=OnFingerUp;
		}
    }
	
	public void OnDisable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown -=OnFingerDown;
		}
		if (tb_up != null)
		{
			tb_up.OnFingerUp -=OnFingerUp;
		}
	}
	
	void OnFingerDown (TBFingerDown down)
	{
		// Each type is checked on its own, so one button changes only its own input.
		if (this.pedalType == PedalType.BRAKE)
		{
			LocalPlayer.instance.userInput.BrakesInput = 1f;
		}

		if (this.pedalType == PedalType.THROTTLE)
		{
			LocalPlayer.instance.userInput.GasInput = 1f;
		}

		if (useOnOffGraphics)
		{
			// The base sprite name gets an "_on" or "_off" suffix, so a base of "pedal" shows
			// "pedal_on" while pressed.
			sprite.spriteName = spriteName+ "_on";
		}

	}

	void OnFingerUp (TBFingerUp up)
	{
		if (this.pedalType == PedalType.BRAKE)
		{
			LocalPlayer.instance.userInput.BrakesInput = 0f;
		}

		if (this.pedalType == PedalType.THROTTLE)
		{
			LocalPlayer.instance.userInput.GasInput = 0f;
		}

		if (useOnOffGraphics)
		{
			sprite.spriteName  = spriteName + "_off";
		}


    }
}
