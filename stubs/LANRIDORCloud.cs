// A working replacement for the maker's cloud sheets: each sheet is a CSV file (name.csv) in the
// folder the setting names, its header row naming the columns. The host starts the first load
// with the game (Update); a load takes 1 s, and every callback registered hears how it ended.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class LANRIDORCloud
{
    public enum State { Loading, Loaded, Failed }

    public static string folder;
    public static State state { get; private set; }
    static readonly List<Action<bool>> callbacks = new List<Action<bool>>();
    static readonly HashSet<Action<bool>> told = new HashSet<Action<bool>>();
    static Dictionary<string, string[][]> sheets;
    static float left;

    static LANRIDORCloud()
    {
        Engine.frame += Tick;
    }

    public static void RegisterOnFinishCallback(Action<bool> callback) => callbacks.Add(callback);
    public static void UnregisterOnFinishCallback(Action<bool> callback) => callbacks.Remove(callback);

    /// <summary>Starts a new load.</summary>
    public static void Update()
    {
        state = State.Loading;
        left = 1;
        told.Clear();
    }

    static void Tick()
    {
        if (state == State.Loading && (left -= Time.unscaledDeltaTime) > 0) return;
        if (state == State.Loading)
            try
            {
                sheets = Directory.GetFiles(folder, "*.csv").ToDictionary(Path.GetFileNameWithoutExtension,
                    f => File.ReadAllLines(f).Where(l => l.Trim() != "").Select(l => l.Split(',')).ToArray());
                state = State.Loaded;
            }
            catch (Exception)
            {
                state = State.Failed;
            }
        foreach (var callback in callbacks.ToArray())
            if (told.Add(callback)) callback(state == State.Loaded);
    }

    /// <summary>One T a row, each column into T's public field of the header's name.</summary>
    public static T[] ReadSheet<T>(string name) where T : new()
    {
        string[][] rows = sheets[name];
        return rows.Skip(1).Select(row =>
        {
            T item = new T();
            for (int i = 0; i < row.Length; i++)
            {
                var field = typeof(T).GetField(rows[0][i].Trim());
                field?.SetValue(item, Convert.ChangeType(row[i].Trim(), field.FieldType, CultureInfo.InvariantCulture));
            }
            return item;
        }).ToArray();
    }
}
