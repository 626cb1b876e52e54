using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (Preload scene, fresh PlayerPrefs file) and plays it with
/// the example's own commands. The scripts keep their state in statics, so each start sets them
/// back to what a new process has.
/// </summary>
public static class Play
{
    public static string Prefs;
    public static StringWriter Out;

    /// <summary>A first start on a new phone.</summary>
    public static void Fresh(int seed = 1)
    {
        Prefs = Path.Combine(Path.GetTempPath(), "jewel-test-" + Guid.NewGuid().ToString("N") + ".txt");
        Restart(seed);
    }

    // A static initializer runs once a process (invoking it again does nothing), so the first
    // start keeps the values the initializers gave and each start puts copies of them back.
    static Dictionary<FieldInfo, object> initial;

    /// <summary>The app started again on the same phone: saved progress stays, statics go.</summary>
    public static void Restart(int seed = 1)
    {
        if (Out != null) PlayerPrefs.Save();
        initial ??= typeof(GeneralSettings).Assembly.GetTypes()
            .Where(type => !type.IsGenericTypeDefinition)
            .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in initial)
            pair.Key.SetValue(null, pair.Value is Array array ? array.Clone() : pair.Value);
        Out = new StringWriter();
        Console.SetOut(Out);
        Game.Start(Prefs, seed);
    }

    /// <summary>Runs the commands; a command the example refuses fails the test.</summary>
    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            int before = Out.GetStringBuilder().Length;
            Assert.True(Commands.Execute(command));
            string said = Out.ToString().Substring(before);
            Assert.DoesNotContain("no active object", said);
            Assert.DoesNotContain("no method", said);
            Assert.DoesNotContain("Exception:", said);
        }
    }

    /// <summary>Opens the game at carousel index 0-9 as a player does: the game selection, the
    /// game's page, its play button, and "later" if the rate dialog asks first.</summary>
    public static void OpenGame(int index)
    {
        Do("send Canvas StartLevel GameSelection", "send MoveCenter MoveToIndex " + index,
            "send GameSelection LoadLevelScene " + Scenes.Games[index]);
        if (Shown("RateDialog")) Do("send RateScript ClickedLater", "wait 0.4");
        Assert.Equal(Scenes.Games[index], Host.SceneName);
    }

    public static GameObject Find(string name) => Commands.Find(name);

    public static bool Shown(string name) => Host.FindActive(name, 1) != null;

    /// <summary>What the program printed since the last call.</summary>
    public static string Said()
    {
        string text = Out.ToString();
        Out.GetStringBuilder().Clear();
        return text;
    }
}
