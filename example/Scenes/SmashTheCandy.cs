using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Smash: nine holes "Hole0".."Hole8", each with its miss mark "Miss0".."Miss8"; the script
    /// makes a jewel "Candy_0".."Candy_8" for each. A jewel's "UpAndDownN" clip rises (SetIsUp),
    /// sinks (SetisDown) and frees its hole (SetListElementToFalse); "Smash" sinks it at once and
    /// frees it sooner.
    /// </summary>
    static void SmashTheCandy()
    {
        GameCanvas(out var controller);
        var game = controller.Add<SmashTheCandyScript>();
        game.CandyPositions = Grid("Holes", "Hole", 3, 9, 2, 2);
        game.ActiveObjectList = new bool[game.CandyPositions.Length];
        for (int i = 0; i < game.CandyPositions.Length; i++)
            Build.Obj("Miss" + i, game.CandyPositions[i].gameObject).Clips(Build.Clip("MissMark", 0.3f));

        var jewel = game.CandyForInstance = Build.Prefab("CandyForInstance");
        jewel.Renderer();
        jewel.Add<SmashObjectClass>().CandyStyles = JewelSprites(10);
        jewel.Clips(Enumerable.Range(1, 3).Select(i => Build.Clip("UpAndDown" + i, 0.4f + 0.2f * i,
                (0.1f * i, "SetIsUp"), (0.3f + 0.2f * i, "SetisDown"), (0.4f + 0.2f * i, "SetListElementToFalse")))
            .Append(Build.Clip("Smash", 0.3f, (0f, "SetisDown"), (0.3f, "SetListElementToFalse"))).ToArray());
    }
}
