// Replaces Easy Save 2's ES2 class: values and the game's save classes by key, one JSON file per key.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using ES2Types;

/// <summary>
/// Saves and loads values by path. A path is a file name under Application.persistentDataPath
/// (read on every call); the file holds the value as JSON. Classes are written by their public
/// fields and properties.
/// </summary>
public static class ES2
{
    /// <summary>Easy Save's start-up; nothing to prepare here.</summary>
    public static void Init()
    {
    }

    public static bool Exists(string path)
    {
        return File.Exists(FullPath(path));
    }

    public static void Save<T>(T data, string path)
    {
        string file = FullPath(path);
        string dir = Path.GetDirectoryName(file);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        Type type = data == null ? typeof(T) : data.GetType();
        File.WriteAllText(file, JsonSerializer.Serialize(data, type, ES2Json.Options));
    }

    /// <summary>Throws when nothing was saved at <paramref name="path"/> (callers check Exists).</summary>
    public static T Load<T>(string path)
    {
        return JsonSerializer.Deserialize<T>(Read(path), ES2Json.Options);
    }

    /// <summary>Fills the existing object <paramref name="c"/> with the saved values.</summary>
    public static void Load<T>(string path, T c) where T : class
    {
        if (c == null) throw new ArgumentNullException("c");
        using (JsonDocument doc = JsonDocument.Parse(Read(path)))
        {
            Type type = c.GetType();
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && !f.IsInitOnly)
                {
                    f.SetValue(c, p.Value.Deserialize(f.FieldType, ES2Json.Options));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
                {
                    prop.SetValue(c, p.Value.Deserialize(prop.PropertyType, ES2Json.Options));
                }
            }
        }
    }

    static string Read(string path)
    {
        string file = FullPath(path);
        if (!File.Exists(file)) throw new FileNotFoundException("ES2: nothing saved at \"" + path + "\"", file);
        return File.ReadAllText(file);
    }

    static string FullPath(string path)
    {
        if (string.IsNullOrEmpty(path)) throw new ArgumentException("ES2: empty path");
        return Path.Combine(UnityEngine.Application.persistentDataPath, path);
    }
}
