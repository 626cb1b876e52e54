using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The first scene: the persistent GeneralSettings object with its scripts and sounds. The
    /// store stand-in gives its answer at once: ads on (nothing bought), and no store to buy from.
    /// </summary>
    static void Preload()
    {
        var settings = Build.Obj("GeneralSettings");
        settings.Add<Leaderboard>();
        settings.Add<GeneralSettings>();
        settings.Add<SoundManager>();
        var inApp = settings.Add<InAppManagerScript>();
        settings.Add<Preload>();
        foreach (var sound in new[] { "ThrowSound", "WoodClickSound", "GlassClickSound", "CountdownSound", "DropSound",
                     "ExplosionSound", "BreakingGlassSound", "WrongSound", "CorrectSound", "TimeUpSound", "CoinSound", "KeySound" })
            Build.Sound(sound, settings);
        Build.Sound("BackgroundMusic", settings, loop: true);

        inApp.SetAdsOn("yes");
        inApp.SetCanBuy("no");
    }
}
