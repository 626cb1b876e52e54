using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Count: 5 to 12 jewels ("CandyForInstance(Clone)") on sixteen places; the answer buttons
    /// "Button5".."Button8" (ButtonsLeft) and "Button9".."Button12" (ButtonsRight) sit where
    /// LeftPositions and RightPositions place them for the screen's aspect mode (1 to 3).
    /// </summary>
    static void CountTheCandy()
    {
        GameCanvas(out var controller);
        var game = controller.Add<CountTheCandieScript>();
        game.Positions = Grid("Positions", "Pos", 4, 16, 2.5f, 1.6f);
        // In the order the script gives each style its shadow: 0 Round, 1 Heart, 2-3 Triangle,
        // 4 and 9 Diamond, 5-6 Drop, 7 Star, 8 Square.
        game.CandyStyles = new[] { "RedRound", "BlueHeart", "GreenTriangle", "YellowTriangle", "RedDiamond",
            "BlueDrop", "GreenDrop", "YellowStar", "RedSquare", "BlueDiamond" }.Select(Build.Sprite).ToArray();
        game.CandyForInstance = ShiningJewel("CandyForInstance");
        game.LeftPositions = Enumerable.Range(1, 3).Select(mode => Build.Obj("LeftPos" + mode, null, -5.5f - mode, 0).transform).ToArray();
        game.RightPositions = Enumerable.Range(1, 3).Select(mode => Build.Obj("RightPos" + mode, null, 5.5f + mode, 0).transform).ToArray();
        game.ButtonsLeft = Build.Obj("ButtonsLeft");
        game.ButtonsRight = Build.Obj("ButtonsRight");
        for (int number = 5; number <= 12; number++)
        {
            var button = Brick("Button" + number, number <= 8 ? game.ButtonsLeft : game.ButtonsRight, 0, 1.8f - (number - 5) % 4 * 1.2f);
            button.Add<CountTheCandieButtonScript>();
            button.Clips(Build.Clip("ButtonWrong", 0.3f));
            Build.Obj("NumberText", button).Add<TextMesh>().text = number.ToString();
        }
        Build.Obj("WrongAnswer").Clips(Build.Clip("WrongAnswer", 0.5f));
    }
}
