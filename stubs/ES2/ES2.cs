// Replacement for the Easy Save 2 plug-in: Save, Load, LoadArray, Exists and Delete for int,
// float, bool and string values and arrays of them. A path is "file" or "file?tag=name"; each
// file lives in Application.persistentDataPath as plain text, one line per tag:
//   tag <TAB> type <TAB> value [<TAB> value ...]
// where type is int, float, bool or string, with [] after it for an array, or null; tags and
// strings are %-escaped and numbers written in the invariant culture. Every call reads the file
// again, so what one run saved loads back in the next.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Save<T>(T data, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		List<string> lines = Lines(file);
		string line = Uri.EscapeDataString(tag ?? "") + "\t" + Encode(data);
		int i = Find(lines, tag ?? "");
		if (i < 0) lines.Add(line); else lines[i] = line;
		Write(file, lines);
	}

	/// <summary>Throws when the file or the tag is missing.</summary>
	public static T Load<T>(string path)
	{
		string[] e = Entry(path);
		if (e[1] == "null") return default(T);
		if (e[1].EndsWith("[]")) throw new InvalidCastException("ES2: " + path + " holds an array; use LoadArray.");
		return (T)Convert.ChangeType(Value(e[2], e[1]), typeof(T), inv);
	}

	public static T[] LoadArray<T>(string path)
	{
		string[] e = Entry(path);
		return e[1] == "null" ? null : (T[])ToArray(e, typeof(T), path);
	}

	/// <summary>Whether the file exists, or with ?tag= whether it holds that tag.</summary>
	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		return tag == null ? File.Exists(file) : Find(Lines(file), tag) >= 0;
	}

	/// <summary>Deletes the whole file.</summary>
	public static void Delete(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (File.Exists(file)) File.Delete(file);
	}

	static void Split(string path, out string file, out string tag)
	{
		int q = path.IndexOf("?tag=");
		tag = q < 0 ? null : path.Substring(q + 5);
		file = Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
	}

	static List<string> Lines(string file)
	{
		return File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
	}

	static void Write(string file, List<string> lines)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllLines(file, lines);
	}

	static int Find(List<string> lines, string tag)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			int t = lines[i].IndexOf('\t');
			if (t >= 0 && Uri.UnescapeDataString(lines[i].Substring(0, t)) == tag) return i;
		}
		return -1;
	}

	static string[] Entry(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		List<string> lines = Lines(file);
		int i = Find(lines, tag ?? "");
		if (i < 0) throw new Exception("ES2: no data with tag '" + tag + "' in " + file);
		return lines[i].Split('\t');
	}

	static string Encode(object data)
	{
		if (data == null) return "null";
		Array a = data as Array;
		if (a == null) return TypeName(data.GetType()) + "\t" + Text(data);
		StringBuilder sb = new StringBuilder(TypeName(data.GetType().GetElementType()) + "[]");
		foreach (object o in a) sb.Append('\t').Append(Text(o));
		return sb.ToString();
	}

	static string TypeName(Type t)
	{
		if (t == typeof(int)) return "int";
		if (t == typeof(float)) return "float";
		if (t == typeof(bool)) return "bool";
		if (t == typeof(string)) return "string";
		throw new NotSupportedException("ES2: can't save values of type " + t);
	}

	static string Text(object o)
	{
		if (o is float) return ((float)o).ToString("R", inv);
		if (o is bool) return (bool)o ? "true" : "false";
		if (o is int) return ((int)o).ToString(inv);
		return Uri.EscapeDataString((string)o ?? "");
	}

	static object Value(string s, string type)
	{
		switch (type.Replace("[]", ""))
		{
			case "int": return int.Parse(s, inv);
			case "float": return float.Parse(s, inv);
			case "bool": return s == "true";
			default: return Uri.UnescapeDataString(s);
		}
	}

	static Array ToArray(string[] e, Type element, string path)
	{
		if (!e[1].EndsWith("[]")) throw new InvalidCastException("ES2: " + path + " holds a single value, not an array.");
		Array a = Array.CreateInstance(element, e.Length - 2);
		for (int i = 2; i < e.Length; i++) a.SetValue(Convert.ChangeType(Value(e[i], e[1]), element, inv), i - 2);
		return a;
	}
}
