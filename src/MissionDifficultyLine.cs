using UnityEngine;

/// <summary>
/// Shows a mission's tier as the colour of its sprite and its difficulty as the number of marks shown.
/// </summary>
public class MissionDifficultyLine : MonoBehaviour
{
	public UISprite sprite;
	public UISprite[] marks = new UISprite[0];
	public Color[] colors = { Color.green, Color.yellow, Color.red };

	public void SetDifficulty(RaceColor color, int difficulty)
	{
		sprite.color = colors[(int)color];
		for (int i = 0; i < marks.Length; i++) marks[i].gameObject.SetActive(i < difficulty);
	}
}
