using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component of the save game: its serialized fields are kept in DataModel's save under the class name.
/// </summary>
public abstract class SaveableMonobehaviour : MonoBehaviour
{
	public virtual void LoadFromLocal()
	{
		var data = DataModel.LoadSection(GetType().Name);
		if (data != null) SerializableClass.LoadFields(this, data);
	}

	public Dictionary<string, object> Save()
	{
		return SerializableClass.SaveFields(this);
	}

	public void MarkAsChanged()
	{
		DataModel.SaveLocal();
	}
}
