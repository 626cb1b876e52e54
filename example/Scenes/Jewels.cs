using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] JewelNames =
    {
        "RedDiamond", "BlueDiamond", "GreenDiamond", "RedHeart", "BlueHeart", "GreenHeart",
        "RedStar", "BlueStar", "GreenStar", "YellowDrop",
    };

    /// <summary>The first count jewel sprites, each named by its colour and shape.</summary>
    static Sprite[] JewelSprites(int count) => JewelNames.Take(count).Select(Build.Sprite).ToArray();

    /// <summary>
    /// A jewel prefab with a sprite and the child "JewelShine": a JewelShineScript with seven
    /// shadow sprites, an Animator and the child "JewelShadow" whose sprite it sets.
    /// </summary>
    static GameObject ShiningJewel(string name, string tag = null)
    {
        var jewel = Build.Prefab(name, tag);
        jewel.Renderer();
        var shine = Build.Obj("JewelShine", jewel);
        shine.Add<JewelShineScript>().Shadows = Build.Sprites("Shadow", 7);
        shine.Add<Animator>();
        Build.Obj("JewelShadow", shine).Renderer();
        return jewel;
    }

    /// <summary>
    /// Places name + "0" .. name + (count - 1) under the holder, row by row from the top, centred
    /// across the screen.
    /// </summary>
    static Transform[] Grid(string holderName, string name, int columns, int count, float top, float step)
    {
        var holder = Build.Obj(holderName);
        return Enumerable.Range(0, count).Select(i => Build.Obj(name + i, holder,
            (i % columns - (columns - 1) / 2f) * step, top - i / columns * step).transform).ToArray();
    }
}
