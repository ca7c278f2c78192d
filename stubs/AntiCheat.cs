// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes), written
// from the project's callers (not the toolkit's source). No obfuscation: ObscuredInt is a plain
// int, and ObscuredPrefs keeps its values in a text file under Application.persistentDataPath,
// written on every change, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public struct ObscuredInt : IEquatable<ObscuredInt>
{
    int value;

    public ObscuredInt(int value) { this.value = value; }

    public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
    public static implicit operator int(ObscuredInt v) => v.value;
    public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
    public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);

    public bool Equals(ObscuredInt other) => value == other.value;
    /// <summary>
    /// An int with the same value also counts as equal here; the toolkit's
    /// ObscuredInt.Equals(object) is false for anything that is not an ObscuredInt.
    /// </summary>
    public override bool Equals(object obj) => obj is ObscuredInt o && o.value == value || obj is int i && i == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value.ToString();
    public string ToString(string format) => value.ToString(format);
}

/// <summary>
/// Only int and bool values exist here; the toolkit's ObscuredPrefs also stores floats, strings and
/// other types.
/// </summary>
public static class ObscuredPrefs
{
    const string FileName = "ObscuredPrefs.txt";
    static Dictionary<string, string> values;
    static string loadedFrom;

    static ObscuredPrefs()
    {
        EngineHost.Resetting += () => values = null;   // a restart reads the file again
    }

    static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    // Read again when the path changed (tests switch PERSISTENT_DATA_PATH).
    static Dictionary<string, string> Values
    {
        get
        {
            var path = FilePath;
            if (values != null && path == loadedFrom) return values;
            values = new Dictionary<string, string>();
            loadedFrom = path;
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            return values;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) =>
        Values.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v : defaultValue;

    public static void SetInt(string key, int value) => Set(key, value.ToString());

    public static bool GetBool(string key, bool defaultValue = false) =>
        Values.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v != 0 : defaultValue;

    public static void SetBool(string key, bool value) => Set(key, value ? "1" : "0");

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void DeleteKey(string key)
    {
        if (Values.Remove(key)) Save();
    }

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }

    public static void Save()
    {
        var path = FilePath;
        File.WriteAllLines(path, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
    }

    static void Set(string key, string value)
    {
        Values[key] = value;
        Save();
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

    static string Unescape(string s)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
            char c = s[++i];
            sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
        }
        return sb.ToString();
    }
}
