using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Level and experience bar of the finish window; tells its listeners about a level-up.
/// </summary>
public class LevelUpGUI : MonoBehaviour
{
	public static LevelUpGUI instance;

	public UILabel levelLabel;
	public UISlider expSlider;
	public float fillTime = 0.5f;

	public event Action<int> levelUpEvent;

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

	/// <summary>
	/// Shows the level and where exp lies between expFrom and expTo (animate fills the bar over
	/// fillTime); levelUp raises levelUpEvent with the level.
	/// </summary>
	public void SetLevel(int level, int expFrom, int exp, int expTo, bool levelUp, bool animate)
	{
		levelLabel.text = level.ToString();
		float value = expTo > expFrom ? (float)(exp - expFrom) / (expTo - expFrom) : 1f;
		if (animate)
		{
			HOTween.To(expSlider, fillTime, new TweenParms().Prop("value", value));
		}
		else
		{
			expSlider.value = value;
		}
		if (levelUp)
		{
			levelUpEvent.CallCallback(level);
		}
	}
}
