/*
 * Turns objects into nested dictionaries, lists and primitives and back by reflection, so JSON can
 * carry them. SaveFields converts each field chosen by Fields with ToData, and LoadFields reverses
 * this with FromData, recursing into nested objects and lists. Save and Load apply the pair to the
 * instance itself, and SaveableMonobehaviour uses it for components. Fields missing from the data
 * keep their current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the plain data classes saved as a dictionary of their serialized fields (JSON-ready).
/// </summary>
[Serializable]
public class SerializableClass
{
	public Dictionary<string, object> Save()
	{
		return SaveFields(this);
	}

	public void Load(Dictionary<string, object> data)
	{
		LoadFields(this, data);
	}

	public void LoadFromDictionary(Dictionary<string, object> data)
	{
		Load(data);
	}

	// Public or [SerializeField], not [NonSerialized], engine objects left out; base classes of the game included.
	static IEnumerable<FieldInfo> Fields(Type type)
	{
		// Walks up the class chain and stops at the first base type from another assembly, so
		// fields of engine or system base classes are never read. DeclaredOnly keeps each level's
		// fields from being listed twice.
		for (var t = type; t != null && t.Assembly == typeof(SerializableClass).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					yield return f;
	}

	public static Dictionary<string, object> SaveFields(object target)
	{
		var data = new Dictionary<string, object>();
		foreach (var f in Fields(target.GetType()))
			data[f.Name] = ToData(f.GetValue(target));
		return data;
	}

	public static void LoadFields(object target, Dictionary<string, object> data)
	{
		object value;
		foreach (var f in Fields(target.GetType()))
			if (data.TryGetValue(f.Name, out value))
				f.SetValue(target, FromData(value, f.FieldType));
	}

	// Obscured numbers go to and from their plain number through their implicit operators.
	static MethodInfo Implicit(Type type, bool toPlain)
	{
		// With toPlain set, this looks for an operator from the type to a primitive; otherwise it
		// looks for one from a primitive to the type. If several match, the first one listed is
		// used.
		return type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && (toPlain ? m.ReturnType.IsPrimitive && m.GetParameters()[0].ParameterType == type : m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive));
	}

	static object ToData(object value)
	{
		if (value == null || value is string || value.GetType().IsPrimitive) return value;
		if (value is Enum) return value.ToString();
		if (value is DateTime) return ((DateTime)value).ToBinary();
		if (value is IList) return ((IList)value).Cast<object>().Select(ToData).ToList();
		var op = Implicit(value.GetType(), true);
		return op != null ? op.Invoke(null, new[] { value }) : SaveFields(value);
	}

	static object FromData(object value, Type type)
	{
		if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		// Values that already have the field's type are kept, except lists, which are rebuilt so
		// their items get converted too.
		if (type.IsInstanceOfType(value) && !(value is IList)) return value;
		// Enums accept the saved name or a number, so "Red" and 2 both give RaceColor.Red.
		if (type.IsEnum) return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, Convert.ToInt64(value));
		if (type == typeof(DateTime)) return DateTime.FromBinary(Convert.ToInt64(value));
		if (type.IsArray)
		{
			var list = (IList)value;
			var array = Array.CreateInstance(type.GetElementType(), list.Count);
			for (int i = 0; i < list.Count; i++) array.SetValue(FromData(list[i], type.GetElementType()), i);
			return array;
		}
		if (typeof(IList).IsAssignableFrom(type))
		{
			var list = (IList)Activator.CreateInstance(type);
			foreach (var item in (IList)value) list.Add(FromData(item, type.GetGenericArguments()[0]));
			return list;
		}
		if (value is Dictionary<string, object>)
		{
			// The true argument lets nested objects use a non-public parameterless constructor.
			var result = Activator.CreateInstance(type, true);
			LoadFields(result, (Dictionary<string, object>)value);
			return result;
		}
		var op = Implicit(type, false);
		// JSON numbers, such as a long 5 for an int field, are converted with the invariant
		// culture. For an obscured type the value is first changed to the operator's parameter
		// type and then wrapped.
		return op != null ? op.Invoke(null, new[] { Convert.ChangeType(value, op.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) }) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
