/*
 * Touch steering buttons that forward LEFT or RIGHT presses to the shared KeysControll turn
 * methods and any lift to its Release, doing nothing when no KeysControll instance exists.
 */
using Holoville.HOTween;
using UnityEngine;

public class pedalTouch : MonoBehaviour
{
	public pedalPress.PedalType pedalType;
	public TBFingerDown tb_down;
	public TBFingerUp tb_up;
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
	
	void OnFingerDown(TBFingerDown down)
	{
		if (KeysControll.instance == null)
		{
			return;
		}
		
		if (pedalType == pedalPress.PedalType.LEFT)
		{
			KeysControll.instance.TurnLeft();
		}
		
		if (pedalType == pedalPress.PedalType.RIGHT)
		{
			KeysControll.instance.TurnRight();
		}

	}

	void OnFingerUp (TBFingerUp up)
	{
		if (KeysControll.instance == null)
		{
			return;
		}

		// Every button releases here regardless of type, so lifting one recentres steering even
		// while the other is still held.
		KeysControll.instance.Release();
    }
}
