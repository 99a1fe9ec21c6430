using UnityEngine;

/// <summary>
/// Asks the player to join the game's social group once every racesToShow races.
/// </summary>
public class JoinGroupShower : MonoBehaviour
{
	public static int racesCount;

	public int racesToShow = 5;

	void Start()
	{
		if (racesCount >= racesToShow)
		{
			racesCount = 0;
			ME.Windows.Show(ME.Windows.WindowType.JoinSocialWindow);
		}
	}
}
