using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the host's part of Unity: starts the game at the Preload scene and plays it by commands
/// read from standard input. Progress is kept in a PlayerPrefs file (the first argument, or
/// playerprefs.txt beside the program).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        Game.Start(prefs);
        Console.WriteLine("Scene: " + Host.SceneName + ". Type list to see the screen.");
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Execute(line))
        {
        }
        PlayerPrefs.Save();
    }
}
