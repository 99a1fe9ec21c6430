using System;
using System.Collections.Generic;

/// <summary>
/// The extra goals a random mission can get, one template per category.
/// </summary>
[Serializable]
public class MissionAdditional
{
	public List<UserAction> actions = new List<UserAction>();

	public UserAction GetAction(UserActionCategory category)
	{
		return actions.Find(action => action.category == category);
	}
}
