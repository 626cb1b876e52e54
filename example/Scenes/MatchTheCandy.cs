using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Match: PositionAndInstantiate lays jewels ObjekatZaPrevlacenje1..N on the bottom row and
    /// frames Ram1..RamN in shuffled places above; both carry colliders for the contacts.
    /// </summary>
    static void MatchTheCandy()
    {
        GameCanvas(out var controller);
        controller.Add<MatchTheCandyScript>();
        var board = controller.Add<PositionAndInstantiate>();
        board.CandyShapes = Shapes.Take(5).Select(Build.Sprite).ToArray();
        board.CandyPositions = Places("CandyPositions", 1, 5, 2, -3);
        board.HolePositions = Places("HolePositions", 1, 5, 2, 1);

        var jewel = board.CandyForInstance = Build.Prefab("Jewel", "MatchCandy");
        jewel.Add<MoveCandy>().DragObject = jewel;
        jewel.Add<BoxCollider>();
        var shape = Build.Obj("Candy1(Clone)", jewel);
        shape.Renderer();
        Build.Obj("Shadow", shape).Renderer("JewelShadow").color = new Color32(255, 255, 255, 177);

        var frame = board.HoleForInstance = Build.Prefab("Frame", "CandyHole");
        frame.Renderer();
        frame.Add<BoxCollider>();
    }
}
