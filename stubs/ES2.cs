// Stand-in for Easy Save 2 (ES2): values under string keys, kept in one text file under
// Application.persistentDataPath, a line "key=value" each (arrays comma-separated).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    /// <summary>
    /// Every key shares this one file, whereas Easy Save 2 takes a key without a tag as the name of
    /// a file of its own.
    /// </summary>
    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "save.es2"); } }

    static Dictionary<string, string> Read()
    {
        var data = new Dictionary<string, string>();
        if (File.Exists(FilePath))
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('=');
                if (i > 0) data[line.Substring(0, i)] = line.Substring(i + 1);
            }
        return data;
    }

    static void Write(string key, string value)
    {
        var data = Read();
        data[key] = value;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, data.Select(p => p.Key + "=" + p.Value));
    }

    static string Text<T>(T value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }
    static T Parse<T>(string text) { return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }

    public static void Save<T>(T value, string key) { Write(key, Text(value)); }
    public static void Save<T>(T[] value, string key) { Write(key, string.Join(",", value.Select(Text))); }
    public static bool Exists(string key) { return Read().ContainsKey(key); }
    public static T Load<T>(string key) { return Parse<T>(Read()[key]); }

    public static T[] LoadArray<T>(string key)
    {
        string text = Read()[key];
        return text.Length == 0 ? new T[0] : text.Split(',').Select(Parse<T>).ToArray();
    }
}
