/*
 * Drives a touch nitro button: Start loads the current car's nitro amount through Init, finger
 * down starts the boost if any remains, Update drains it at one unit per second and updates the
 * fill bar, and finger up or an empty tank ends it. The sprite switches between the on name and
 * the one captured at enable.
 */
using UnityEngine;

public class nitroTouch : MonoBehaviour
{
	public TBFingerDown tb_down;
	public TBFingerUp tb_up;

	public UISprite ssprite;
	public string OnName;
	public string disabledName;
    public UISprite Bar;

	const float nitroSpeed = 1f;
	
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
		OffName = ssprite.spriteName;
	}

	private void Start()
	{
        Init((int)DataModel.Inventory.CurrentCar.Nitro);
    }

	public void OnDisable()
	{
		// A boost held while the button goes away ends, and the "off" sprite is back for the next enable.
		if (usage) OnFingerUp(null);
		if (tb_down != null)
		{
			tb_down.OnFingerDown -=OnFingerDown;
		}
		if (tb_up != null)
		{
			tb_up.OnFingerUp -=OnFingerUp;
		}
	}
	
	private bool usage;

	private string OffName;
	bool isDisabled = true;

	public void Init(int nitroVal)
	{
		if (LocalPlayer.instance.motor != null)
		{
			control = LocalPlayer.instance.motor.control;
			sound = control.GetComponent<CarSound>();

			// A zero or negative amount disables the button: its disabled sprite shows, the bar is
			// hidden and touches are ignored.
			isDisabled = nitroVal <= 0;
			
			if (isDisabled)
			{
				ssprite.spriteName = disabledName;
                Bar.enabled = false;
			}
			else
			{
				ssprite.spriteName = OnName;
                Bar.enabled = true;
			}
			// Kept as the denominator for the bar, so 3 units left of 3 fill it fully and 1.5
			// fills half.
			this.initialNitroCount = nitroVal;
            this.nitro = nitroVal;
		}
    }


	private CarControl control;
	private CarSound sound;


    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat nitro;
    private float initialNitroCount;
	void Update()
	{
		if (usage)
		{
			// Running dry ends the boost as finger up would, and clamps any overshoot back to
			// zero.
			if (nitro <= 0f)
			{
				LocalPlayer.instance.userInput.NitroInput = false;
				ssprite.spriteName = OffName;
				usage = false;
                nitro = 0f;
                sound.EndNitro();
            }
			else
        	{
                nitro -= Time.deltaTime*nitroSpeed;
                Bar.fillAmount = nitro / initialNitroCount;
            }
        }
	}
	
	void OnFingerDown (TBFingerDown down)
	{
		if (isDisabled || nitro <= 0f)
		{
			return;
		}

		usage = true;
		sound.StartNitro();
		LocalPlayer.instance.userInput.NitroInput = true;
		ssprite.spriteName = OnName;
	}

	void OnFingerUp (TBFingerUp up)
	{
		if (isDisabled) return;
		
		if (usage)
		{
			sound.EndNitro();
		}
		
		usage = false;
		LocalPlayer.instance.userInput.NitroInput = false;
		ssprite.spriteName = OffName;
    }
}
