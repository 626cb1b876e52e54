using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Don't blast: the jewels like the task jewel are tapped, the bomb (a jewel like them with a
    /// child "Dynamite") is not. Nine places hold up to eight jewels and the bomb. A tapped jewel's
    /// "JewelOutExplode" ends with ClickOn, as "WrongCandy" does: nothing else unlocks the board
    /// that the last right jewel builds.
    /// </summary>
    static void ExplodeTheCandy()
    {
        GameCanvas(out var controller);
        var game = controller.Add<ExplodeTheCandyScript>();
        game.CandyStyles = JewelSprites(9);
        game.CandyPositions = Grid("CandyPositions", "CandyPos", 3, 9, 2, 2);
        game.CandyTaskPosition = Build.Obj("CandyTaskPosition", null, 0, 3.5f).transform;
        game.GameplayShowAnimation = Build.Clip("GameplayShow", 0.5f);

        game.ExplodeBomb = ShiningJewel("ExplodeBomb", "ExplodeBomb");
        game.ExplodeBomb.Add<ExplodeTheCandyClass>();
        Build.Obj("Dynamite", game.ExplodeBomb).Renderer("Dynamite");
        game.ExplodeBomb.Clips(Build.ClipEnd("BombExplode", "EndGame", 0.6f), Build.Clip("BombOut", 0.3f));

        game.ExplodeCandy = ShiningJewel("ExplodeCandy", "ExplodeCandy");
        game.ExplodeCandy.Add<ExplodeTheCandyClass>();
        game.ExplodeCandy.Clips(Build.ClipEnd("JewelOutExplode", "ClickOn", 0.3f), Build.ClipEnd("WrongCandy", "ClickOn", 0.4f));
    }
}
