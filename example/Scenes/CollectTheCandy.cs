using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Collect: four jewels wait on a shelf (CandyPositions[3] is the front) above four boxes
    /// Box1..Box4 in the jewels' four colours, shown from Play on. The jewels' clips call the
    /// throw, correct and wrong sounds; the wiggle's end lets taps in again (turnClickOn).
    /// </summary>
    static void CollectTheCandy()
    {
        var menu = GameCanvas(out var controller).GetComponent<CanvasMenuScript>();
        var game = controller.Add<CollecTheCandyScript>();
        var boxes = Enumerable.Range(0, 4).Select(i =>
        {
            var box = Build.Obj("Box" + (i + 1), null, i * 3 - 4.5f, -3).Hidden();
            box.Renderer(Colours[i] + "Box");
            box.Add<CollectBoxClass>();
            return box;
        }).ToArray();
        (game.Button1, game.Button2, game.Button3, game.Button4) = (boxes[0], boxes[1], boxes[2], boxes[3]);
        (game.CandyStyle1, game.CandyStyle2, game.CandyStyle3) = (InColours(Shapes[0]), InColours(Shapes[3]), InColours(Shapes[1]));
        game.CandyPositions = Places("CandyPositions", 1, 4, 2, 1);
        game.TokenButton = menu.YesButton;

        var jewel = game.CandyForInstance = Build.Prefab("Jewel", "CollectCandy");
        jewel.Renderer();
        jewel.Add<CollectCandyClass>();
        jewel.Clips(Enumerable.Range(1, 4).Select(i => Build.Clip("Box" + i + "Anim", 0.3f, (0, "ThrowSound"), (0.25f, "CorrectSound")))
            .Concat(Enumerable.Range(1, 3).Select(i => Build.Clip("Move" + i, 0.3f)))
            .Append(Build.Clip("CandyWiggle", 0.4f, (0, "WrongSound"), (0.4f, "turnClickOn"))).ToArray());
    }
}
