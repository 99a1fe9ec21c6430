// Stand-in for the Facebook SDK's Facebook.MiniJSON (written here from scratch): JSON text to and from Dictionary<string, object>, List<object>, long, double, string, bool, null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Malformed text (or trailing garbage) gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				int i = 0;
				var v = Read(json, ref i);
				Skip(json, ref i);
				// Anything after the first value, other than whitespace, makes the result null
				// here. The library's parser returns the first value and ignores the rest.
				return i == json.Length ? v : null;
			}
			catch (Exception) { return null; }
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static void Expect(string s, ref int i, char c) { Skip(s, ref i); if (s[i++] != c) throw new FormatException(); }

		static object Read(string s, ref int i)
		{
			Skip(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var d = new Dictionary<string, object>();
				i++; Skip(s, ref i);
				if (s[i] == '}') { i++; return d; }
				do { Skip(s, ref i); if (s[i] != '"') throw new FormatException(); var k = ReadString(s, ref i); Expect(s, ref i, ':'); d[k] = Read(s, ref i); Skip(s, ref i); } while (s[i++] == ',');
				if (s[i - 1] != '}') throw new FormatException();
				return d;
			}
			if (c == '[')
			{
				var l = new List<object>();
				i++; Skip(s, ref i);
				if (s[i] == ']') { i++; return l; }
				do { l.Add(Read(s, ref i)); Skip(s, ref i); } while (s[i++] == ',');
				if (s[i - 1] != ']') throw new FormatException();
				return l;
			}
			if (c == '"') return ReadString(s, ref i);
			if (Word(s, ref i, "true")) return true;
			if (Word(s, ref i, "false")) return false;
			if (Word(s, ref i, "null")) return null;
			int st = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			var n = s.Substring(st, i - st);
			if (n.IndexOfAny(new[] { '.', 'e', 'E' }) < 0) return long.Parse(n, CultureInfo.InvariantCulture);
			return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static bool Word(string s, ref int i, string w)
		{
			if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
			i += w.Length;
			return true;
		}

		static string ReadString(string s, ref int i)
		{
			var b = new StringBuilder();
			i++;
			for (char c; (c = s[i++]) != '"';)
			{
				if (c != '\\') { b.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'b': b.Append('\b'); break;
					case 'f': b.Append('\f'); break;
					case 'n': b.Append('\n'); break;
					case 'r': b.Append('\r'); break;
					case 't': b.Append('\t'); break;
					case 'u': b.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: b.Append(c); break;
				}
			}
			return b.ToString();
		}

		public static string Serialize(object obj)
		{
			var b = new StringBuilder();
			Write(b, obj);
			return b.ToString();
		}

		static void Write(StringBuilder b, object o)
		{
			switch (o)
			{
				case null: b.Append("null"); break;
				case string s: WriteString(b, s); break;
				case bool v: b.Append(v ? "true" : "false"); break;
				case IDictionary d:
					b.Append('{');
					bool first = true;
					foreach (DictionaryEntry e in d) { if (!first) b.Append(','); first = false; WriteString(b, e.Key.ToString()); b.Append(':'); Write(b, e.Value); }
					b.Append('}');
					break;
				case IList l:
					b.Append('[');
					for (int k = 0; k < l.Count; k++) { if (k > 0) b.Append(','); Write(b, l[k]); }
					b.Append(']');
					break;
				case char ch: WriteString(b, ch.ToString()); break;
				case float f: b.Append(f.ToString("R", CultureInfo.InvariantCulture)); break;
				case double v: b.Append(v.ToString("R", CultureInfo.InvariantCulture)); break;
				case sbyte or byte or short or ushort or int or uint or long or ulong or decimal: b.Append(Convert.ToString(o, CultureInfo.InvariantCulture)); break;
				default: WriteString(b, o.ToString()); break;
			}
		}

		static void WriteString(StringBuilder b, string s)
		{
			b.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': b.Append("\\\""); break;
					case '\\': b.Append("\\\\"); break;
					case '\n': b.Append("\\n"); break;
					case '\r': b.Append("\\r"); break;
					case '\t': b.Append("\\t"); break;
					case '\b': b.Append("\\b"); break;
					case '\f': b.Append("\\f"); break;
					default: if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4")); else b.Append(c); break;
				}
			}
			b.Append('"');
		}
	}
}
