using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The seven jewels, numbered 1-7 as JewelShineScript.SetShine counts them.</summary>
    static readonly string[] Shapes = { "Round", "Heart", "Triangle", "Diamond", "Star", "Drop", "Square" };

    static readonly string[] Colours = { "Red", "Blue", "Green", "Yellow" };

    static readonly string[] JewelNames =
    {
        "RedDiamond", "BlueDiamond", "GreenDiamond", "RedHeart", "BlueHeart", "GreenHeart",
        "RedStar", "BlueStar", "GreenStar", "YellowDrop",
    };

    /// <summary>A jewel's sprites in the first count colours, e.g. RedHeart, BlueHeart.</summary>
    static Sprite[] InColours(string shape, int count = 4) =>
        Colours.Take(count).Select(c => Build.Sprite(c + shape)).ToArray();

    /// <summary>The first count jewel sprites, each named by its colour and shape.</summary>
    static Sprite[] JewelSprites(int count) => JewelNames.Take(count).Select(Build.Sprite).ToArray();

    /// <summary>The child "JewelShine": JewelShineScript with a shadow for each jewel, an Animator
    /// and the child "JewelShadow" whose sprite shows the shadow.</summary>
    static void Shine(GameObject jewel)
    {
        var shine = Build.Obj("JewelShine", jewel);
        shine.Add<JewelShineScript>().Shadows = Shapes.Select(s => Build.Sprite(s + "Shadow")).ToArray();
        shine.Add<Animator>();
        Build.Obj("JewelShadow", shine).Renderer();
    }

    /// <summary>A jewel prefab with a sprite and the child "JewelShine".</summary>
    static GameObject ShiningJewel(string name, string tag = null)
    {
        var jewel = Build.Prefab(name, tag);
        jewel.Renderer();
        Shine(jewel);
        return jewel;
    }

    /// <summary>A brick button with its child "BrickShadow", as Throw's and Count's buttons are.</summary>
    static GameObject Brick(string name, GameObject parent, float x, float y)
    {
        var button = Build.Obj(name, parent, x, y);
        button.Renderer("Brick");
        Build.Obj("BrickShadow", button).Renderer("BrickShadow");
        return button;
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

    /// <summary>Empty markers whose places a script reads, under a hidden holder so that `list`
    /// leaves them out: rows x cols, step apart, centred on (0, y).</summary>
    static Transform[] Places(string name, int rows, int cols, float step, float y = 0)
    {
        var places = Grid(name, name + "_", cols, rows * cols, y + (rows - 1) / 2f * step, step);
        places[0].parent.gameObject.SetActive(false);
        return places;
    }
}
