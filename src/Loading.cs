/*
 * Changes scenes through the "Loading" scene: the static target survives the switch, then Start
 * waits and loads it asynchronously.
 */
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour {

	public static string sceneName;
	public float time = 1;

	public static void LoadScene(string scene)
	{
		sceneName = scene;
		LoadLast();
	}

	public static void LoadLast()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Loading");
	}

	void Start ()
	{
		// WaitForSeconds runs on scaled time, so a timeScale of zero left over from a paused game
		// would stall the wait.
		Time.timeScale = 1;
		StartCoroutine(WaitAndLoad());
	}

	IEnumerator WaitAndLoad()
	{
		yield return new WaitForSeconds(time);
		yield return Application.LoadLevelAsync(sceneName);
	}

}
