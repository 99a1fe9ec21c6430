/*
 * Pairs a caption label with a value label and shows, hides and fills them together.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemPropertyView
{
	public UILabel name;
	public UILabel val;

	public void Init (string key, string value)
	{
		name.text = key;
		val.text = value;
	}

	public void SetActive (bool active)
	{
		name.gameObject.SetActive (active);
		val.gameObject.SetActive (active);
	}
}
