using System;
using System.IO;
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

    /// <summary>The app started again on the same phone: saved progress stays, statics go.</summary>
    public static void Restart(int seed = 1)
    {
        if (Out != null) PlayerPrefs.Save();
        foreach (var type in typeof(GeneralSettings).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            type.TypeInitializer?.Invoke(null, null);
        }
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

    /// <summary>Opens the game at carousel index 0-9.</summary>
    public static void OpenGame(int index)
    {
        // Until the menus exist: straight to the game's scene.
        GameLeftRightMove.IndexInCenter = index;
        Application.LoadLevel(Scenes.Games[index]);
        Host.Frame();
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
