// Stand-in for Unity 4's asset bundle content (no engine here): a bundle is plain JSON,
// { "<asset name>": { "<component type>": { "<field>": value, ... }, ... } }, and each asset is
// built as a prefab GameObject with those components and field values; an asset that names its
// Object type, { "<asset name>": { "$type": "UnityEngine.Texture2D", "<field>": value, ... } }, is
// built as that Object.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class BundleFormat
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static Object Read(byte[] data, string name)
		{
			var root = JsonDocument.Parse(data).RootElement;
			if (!root.TryGetProperty(name, out var asset)) return null;
			if (asset.TryGetProperty("$type", out _)) { var obj = (Object)Convert(asset, typeof(Object)); obj.name = name; return obj; }
			var go = Host.NewPrefab(name);
			foreach (var component in asset.EnumerateObject())
				Fill(go.AddComponent(FindType(component.Name)), component.Value);
			return go;
		}

		static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

		static void Fill(object target, JsonElement values)
		{
			foreach (var value in values.EnumerateObject())
			{
				for (var t = target.GetType(); t != null; t = t.BaseType)
				{
					var field = t.GetField(value.Name, Members | BindingFlags.DeclaredOnly);
					if (field != null) { field.SetValue(target, Convert(value.Value, field.FieldType)); break; }
					var property = t.GetProperty(value.Name, Members | BindingFlags.DeclaredOnly);
					if (property != null && property.CanWrite) { property.SetValue(target, Convert(value.Value, property.PropertyType)); break; }
				}
			}
		}

		static object Convert(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.GetString();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (t.IsPrimitive) return System.Convert.ChangeType(e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : e.GetDouble(), t);
			if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				var itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = e.EnumerateArray().Select(i => Convert(i, itemType)).ToArray();
				if (t.IsArray) { var array = Array.CreateInstance(itemType, items.Length); Array.Copy(items, array, items.Length); return array; }
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in items) list.Add(item);
				return list;
			}
			// numbers kept in another form (the anti-cheat types) convert from the plain number
			var implicitFrom = t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsPrimitive);
			if (implicitFrom != null && e.ValueKind == JsonValueKind.Number) return implicitFrom.Invoke(null, new[] { Convert(e, implicitFrom.GetParameters()[0].ParameterType) });
			if (e.TryGetProperty("$type", out var typeName)) t = FindType(typeName.GetString());
			var result = t == typeof(Material) ? new Material((Shader)null) : t == typeof(Texture2D) ? new Texture2D(8, 8) : Activator.CreateInstance(t, true);
			Fill(result, e);
			return result;
		}
	}
}
