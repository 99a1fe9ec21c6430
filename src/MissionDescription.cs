/*
 * Serializable mission entry: type, cops flag, localized text keys, icon.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionDescription
{
	public string TitleKey;
	public Constants.MissionType type;
	public string DescriptionKey;
	public Texture IconTexture;
	public bool copsEnabled;
}
