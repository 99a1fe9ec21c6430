/*
 * Clicking the object loads the scene named by levelName through Loading.LoadScene.
 */
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick ()
	{
		Loading.LoadScene (levelName);
	}
}
