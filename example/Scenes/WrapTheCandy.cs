using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Find: the flag (the canvas's TaskJewel) shows a shape; sixteen pooled jewels in four shapes
    /// of two colours each are laid on the level's markers, L1..L9 growing from 4 to 16.
    /// </summary>
    static void WrapTheCandy()
    {
        var menu = GameCanvas(out var controller).GetComponent<CanvasMenuScript>();
        var game = controller.Add<WrapTheCandyScript>();
        game.CandyForTask = menu.TaskJewel.GetComponent<Image>();
        // Jewels 2, 4, 5 and 7, the shines that the script gives each pair.
        var shapes = new[] { Shapes[1], Shapes[3], Shapes[4], Shapes[6] };
        game.CandyStyles = shapes.SelectMany(s => InColours(s, 2)).ToArray();
        game.WrapStyles = shapes.Select(Build.Sprite).ToArray();
        var maps = new[] { (2, 2), (2, 3), (2, 4), (3, 3), (2, 5), (3, 4), (2, 7), (3, 5), (4, 4) }
            .Select((grid, i) => Places("L" + (i + 1), grid.Item1, grid.Item2, 1.6f)).ToArray();
        (game.L1, game.L2, game.L3, game.L4, game.L5, game.L6, game.L7, game.L8, game.L9) =
            (maps[0], maps[1], maps[2], maps[3], maps[4], maps[5], maps[6], maps[7], maps[8]);

        var jewel = game.candyForInstance = Build.Prefab("Jewel");
        jewel.Renderer();
        jewel.Add<WrapCandyClass>();
        jewel.Clips(Build.Clip("CandyOut", 0.3f), Build.Clip("FindWrong", 0.3f));
        Shine(jewel);
    }
}
