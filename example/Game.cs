using UnityEngine;

/// <summary>Starts the game as the phone does: the Preload scene first, then the main menu.</summary>
public static class Game
{
    public static void Start(string prefsFile, int? seed = null)
    {
        Host.Reset(prefsFile, seed);
        Scenes.RegisterAll();
        Host.Start("Preload");
        Host.Run(0.5f);
    }
}
