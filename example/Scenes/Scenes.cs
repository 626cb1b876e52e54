using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes of the game, each built in code with what its scripts look up: one method a scene,
/// named as the scene.
/// </summary>
public static partial class Scenes
{
    /// <summary>The game scenes in the carousel's order 0-9.</summary>
    public static readonly string[] Games =
    {
        "ColorTheCandy", "BreakTheCandy", "CollectTheCandy", "WrapTheCandy", "MatchTheCandy",
        "ExplodeTheCandy", "BounceTheCandy", "WeighTheCandy", "SmashTheCandy", "CountTheCandy",
    };

    public static void RegisterAll()
    {
        foreach (var name in new[] { "Preload", "MainScene", "GameSelection" }.Concat(Games))
        {
            var method = typeof(Scenes).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);
            if (method == null) continue;
            var build = (Action)method.CreateDelegate(typeof(Action));
            Host.RegisterScene(name, () => { Build.Prefabs = null; build(); });
        }
    }
}
