// Stand-in for CodeStage Anti-Cheat Toolkit (no plug-in here): obscured numbers hold plain values; ObscuredPrefs stores in PlayerPrefs under a prefixed key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IFormattable, IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		/// <summary>
		/// The number is held as is in this stub, while the toolkit's ObscuredInt keeps it
		/// encrypted in memory and can report tampering.
		/// </summary>
		private int value;
		public ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
		public static implicit operator int(ObscuredInt v) => v.value;
		public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
		public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);
		public bool Equals(ObscuredInt other) => value == other.value;
		public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
		public override bool Equals(object obj) => obj is ObscuredInt o ? Equals(o) : obj is int i && i == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
		public string ToString(string format) => value.ToString(format);
		public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
	}

	[Serializable]
	public struct ObscuredFloat : IFormattable, IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		private float value;
		public ObscuredFloat(float value) { this.value = value; }
		public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
		public static implicit operator float(ObscuredFloat v) => v.value;
		public static ObscuredFloat operator ++(ObscuredFloat v) => new ObscuredFloat(v.value + 1);
		public static ObscuredFloat operator --(ObscuredFloat v) => new ObscuredFloat(v.value - 1);
		public bool Equals(ObscuredFloat other) => value.Equals(other.value);
		public int CompareTo(ObscuredFloat other) => value.CompareTo(other.value);
		public override bool Equals(object obj) => obj is ObscuredFloat o ? Equals(o) : obj is float f && f.Equals(value);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
		public string ToString(string format) => value.ToString(format);
		public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
	}

	public static class ObscuredPrefs
	{
		/// <summary>
		/// Keys only get this plain prefix and values are written unencrypted in this stub, whereas
		/// the toolkit's ObscuredPrefs encrypts both the key and the value it stores.
		/// </summary>
		const string P = "obscured_";
		public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(P + key, defaultValue);
		public static void SetString(string key, string value) => PlayerPrefs.SetString(P + key, value);
		public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(P + key, defaultValue);
		public static void SetInt(string key, int value) => PlayerPrefs.SetInt(P + key, value);
		public static float GetFloat(string key, float defaultValue = 0) => PlayerPrefs.GetFloat(P + key, defaultValue);
		public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(P + key, value);
		public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(P + key, defaultValue ? 1 : 0) != 0;
		public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(P + key, value ? 1 : 0);
		public static bool HasKey(string key) => PlayerPrefs.HasKey(P + key);
		public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(P + key);
	}
}
