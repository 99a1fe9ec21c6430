/*
 * Tapping the object, through its required TBTap, loads the scene named by levelName.
 */
using UnityEngine;

[RequireComponent (typeof(TBTap))]
public class LoadLevelOnTBTap : MonoBehaviour
{
	public string levelName;

	void Awake ()
	{
		GetComponent<TBTap> ().OnTap += OnTap;
	}

	void OnTap (TBTap sender)
	{
		Loading.LoadScene (levelName);
	}
}
