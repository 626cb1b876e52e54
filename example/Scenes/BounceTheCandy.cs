using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Throw: a ring appears at "boxPos1", "boxPos2" or "boxPos3" and the jewel waits at
    /// "candyPos"; the button of the same number ("buttonBounce1".."buttonBounce3", in the
    /// ButtonHolder that ButtonPos places) throws it. The jewel's clips throw with a sound and end
    /// with the right or wrong one.
    /// </summary>
    static void BounceTheCandy()
    {
        var canvas = GameCanvas(out var controller);
        Build.Button("BackButton", canvas, "Back", -8, 3.5f);
        var game = controller.Add<BounceTheCandyScript>();
        game.CandyPos = Build.Obj("candyPos", null, 0, -2);
        game.BoxPositions = new[] { Build.Obj("boxPos1", null, -5, 2), Build.Obj("boxPos2", null, 0, 2.5f), Build.Obj("boxPos3", null, 5, 2) };
        game.ButtonPos = new[] { Build.Obj("ButtonPos1", null, 0, -3.5f).transform, Build.Obj("ButtonPos2", null, 0, -4).transform };
        game.ButtonHolder = Build.Obj("ButtonHolder");
        var buttons = Enumerable.Range(1, 3).Select(i =>
        {
            var button = Brick("buttonBounce" + i, game.ButtonHolder, (i - 2) * 3, 0);
            button.Add<BounceButtonScript>();
            return button;
        }).ToArray();
        (game.Button1, game.Button2, game.Button3) = (buttons[0], buttons[1], buttons[2]);
        Build.Obj("Ruke2Holder", null, 0, -3).Clips(Build.Clip("ZmajRukeBaca", 0.3f));

        game.BoxObject = Build.Prefab("BoxObject", "BoxCandy");
        game.BoxObject.Renderer("Ring");
        game.BoxObject.Clips(Build.Clip("boxOut", 0.3f));
        game.CandyObject = Build.Prefab("CandyObject", "BounceCandy");
        game.CandyObject.Renderer();
        game.CandyObject.Add<CandyObject>().sprites = JewelSprites(10);
        game.CandyObject.Clips(Enumerable.Range(1, 3).SelectMany(i => new[]
        {
            Build.Clip("Bounce" + i, 0.6f, (0, "ThrowSound"), (0.6f, "CorrectSound")),
            Build.Clip("Miss" + i, 0.6f, (0, "ThrowSound"), (0.6f, "WrongSound")),
        }).ToArray());
    }
}
