using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Color: a board of jewels in two colours of one kind; a tap flips a jewel's colour. The
    /// script picks one of seven kinds (candyColors1..7, each in four colours) for a round.
    /// </summary>
    static void ColorTheCandy()
    {
        GameCanvas(out var controller);
        var game = controller.Add<ColorTheCandyScript>();
        (game.candyColors1, game.candyColors2, game.candyColors3, game.candyColors4, game.candyColors5, game.candyColors6, game.candyColors7) =
            (InColours(Shapes[0]), InColours(Shapes[1]), InColours(Shapes[2]), InColours(Shapes[3]), InColours(Shapes[4]), InColours(Shapes[5]), InColours(Shapes[6]));
        game.Candy = Build.Prefab("Candy", "ColorCandy");
        game.Candy.Renderer();
        game.Candy.Add<CandyForCollorClass>();
        Shine(game.Candy);
    }
}
