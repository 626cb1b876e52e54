using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Weigh: chests ("SackPos4/SackObject(Clone)") show their weights and are tapped from the
    /// lightest. Twenty places, one a weight the script can draw, hold every set a player reaches.
    /// </summary>
    static void WeighTheCandy()
    {
        GameCanvas(out var controller);
        var game = controller.Add<WeighTheCandyScript>();
        var dragon = Build.Obj("Zmaj1Holder", null, 0, 3.5f);
        dragon.Clips(Build.Clip("ZmajFlyIn", 0.5f));
        game.Zmaj = Build.Obj("Zmaj1", dragon).Add<Animator>();
        game.sackPositions = Grid("SackPositions", "SackPos", 5, 20, 2.5f, 1.8f);

        var sack = game.SackObject = Build.Prefab("SackObject", "WeighCandy");
        sack.Renderer("Chest");
        var chest = sack.Add<WeighClickClass>();
        chest.weighText = Build.Obj("WeighText", sack).Add<TextMesh>();
        chest.weighTextShadow = Build.Obj("WeighTextShadow", sack).Add<TextMesh>();
        chest.Particles = Build.Obj("Particles", sack).Add<ParticleSystem>();
        sack.Clips(Build.Clip("WeighWrong", 0.3f));
    }
}
