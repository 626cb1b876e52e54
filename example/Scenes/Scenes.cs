using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The scenes of the game, each built in code with what its scripts look up.</summary>
static partial class Scenes
{
    /// <summary>The game scenes in the carousel's order 0-9.</summary>
    public static readonly string[] Games =
    {
        "ColorTheCandy", "BreakTheCandy", "CollectTheCandy", "WrapTheCandy", "MatchTheCandy",
        "ExplodeTheCandy", "BounceTheCandy", "WeighTheCandy", "SmashTheCandy", "CountTheCandy",
    };

    public static void RegisterAll()
    {
        var scenes = new Dictionary<string, Action>
        {
            ["Preload"] = Preload,
        };
        foreach (var scene in scenes)
            Host.RegisterScene(scene.Key, () => { Build.Prefabs = null; scene.Value(); });
    }
}
