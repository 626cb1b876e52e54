using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Break: jewels that break after one, two or three taps; each sprite list runs from the most
    /// cracked to the whole jewel. A Back button leaves for the main menu.
    /// </summary>
    static void BreakTheCandy()
    {
        var menu = GameCanvas(out var controller).GetComponent<CanvasMenuScript>();
        Build.Button("BackButton", menu.GameplayPanel, "Back", -8, -4.5f);
        controller.Add<TapTheCandyScript>().Candies = new[]
        {
            BreakJewel("OneTapJewel", "RedJewel"),
            BreakJewel("TwoTapJewel", "BlueJewelCracked", "BlueJewel"),
            BreakJewel("ThreeTapJewel", "GreenJewelCrackedTwice", "GreenJewelCracked", "GreenJewel"),
        };
    }

    static GameObject BreakJewel(string name, params string[] sprites)
    {
        var jewel = Build.Prefab(name, "BreakCandy");
        jewel.Renderer();
        jewel.Add<CandyForTappingClass>().candySprite = sprites.Select(Build.Sprite).ToArray();
        jewel.Clips(Build.Clip("Break", 0.2f));
        Build.Obj("CrackParticles", jewel).Add<ParticleSystem>();
        return jewel;
    }
}
