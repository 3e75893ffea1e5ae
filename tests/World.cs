using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Stubs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: a new save folder, the game's static state as at start, the
/// player's scenes, and the first scene loaded.
/// </summary>
static class World
{
    public static void Start(string scene = "Gate", params string[] saved)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // Counters and flags back to zero, tables and caches new, singletons gone; strings stay.
        foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            if (field.IsLiteral || field.IsInitOnly)
                continue;
            if (field.FieldType.IsValueType)
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
            else if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                field.SetValue(null, null);
            else if (field.GetValue(null) != null && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
        }
        GameOptionState.isAudio = GameOptionState.isMusic = GameOptionState.isShake = true;
        foreach (string pair in saved)
            PlayerPrefs.SetString(pair.Split('=')[0], pair.Split('=')[1]);
        Player.Setup();
        Engine.Load(scene);
    }

    /// <summary>Starts at the gate and plays into the game scene.</summary>
    public static void Game(params string[] saved)
    {
        Start("Gate", saved);
        Play("wait 2");
    }

    public static string Play(params string[] lines)
    {
        return string.Join("\n", lines.Select(Player.Run));
    }

    /// <summary>What `look` prints after the path.</summary>
    public static string Look(string path)
    {
        return Player.Run("look " + path).Substring(path.Length + 2);
    }

    public static string Saved(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    /// <summary>Taps, then fills the three trays, leaving the player at the coin stage.</summary>
    public static void ToCoinStage()
    {
        Play("tap", "hold 8", "wait 6", "hold 3", "wait 6", "hold 3", "wait 6");
    }

    public static void Coins(int count)
    {
        for (int i = 0; i < count; i++)
            Play("tap", "hit coin");
    }
}
