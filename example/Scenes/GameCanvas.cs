/*
 * Builds the UI every game scene shares. It creates a root "Canvas" holding CanvasMenuScript,
 * MenuManager and MainSceneScript, and fills the menu script's fields with the widgets and clips
 * it drives. The gameplay panel starts visible and is the manager's current menu. The pause,
 * time-up, finished, tutorial and countdown panels start hidden, while the achievement panel stays
 * active. The canvas is returned, the new "GameController" root comes back through the out
 * parameter for the scene to add its game script, and "CandyHolder" is created as a root object
 * that is not returned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// What every game scene shares: the "Canvas" with CanvasMenuScript, its panels and buttons,
    /// a way home, the "GameController" that holds the game's script and the "CandyHolder".
    /// The buttons only show where a player taps; the README names what each one calls.
    /// </summary>
    static GameObject GameCanvas(out GameObject controller)
    {
        var canvas = Build.UI("Canvas", null);
        var menu = canvas.Add<CanvasMenuScript>();
        var manager = canvas.Add<MenuManager>();
        canvas.Add<MainSceneScript>();

        // Gameplay: timer, score, keys, the task jewel, Play, Pause and Info.
        var gameplay = Build.UI("GameplayPanel", canvas);
        // Of the panels made here, only the gameplay panel is shown at start.
        manager.CurrentMenu = gameplay;
        menu.GameplayPanel = gameplay;
        menu.TimerImage = Build.Image("TimerImage", gameplay, "TimerNormal", -8, 4.5f);
        // TimerNormal is the sprite the timer image starts with; TimerRed is a separate sprite
        // that is not on any image here.
        menu.TimerNormal = menu.TimerImage.sprite;
        menu.TimerRed = Build.Sprite("TimerRed");
        menu.TimerText = Build.Text("TimerText", gameplay, "20.00", -8, 4.5f);
        menu.TimeAddImage = Build.UI("TimeAddImage", gameplay, -6, 4.5f);
        menu.TimeAddImage.Clips(Build.Clip("TimeAdd", 0.5f));
        menu.AddTimeText = Build.Text("AddTimeText", menu.TimeAddImage);
        menu.ScoreText = Build.Text("ScoreText", gameplay, "0pts", 0, 4.5f);
        menu.KeysImage = Build.Image("KeysImage", gameplay, "Key", 6, 4.5f).gameObject;
        menu.KeysImage.Clips(Build.Clip("KeysPulse", 0.3f));
        menu.KeysText = Build.Text("KeysText", menu.KeysImage, "X 0");
        menu.TaskHolder = Build.Image("TaskHolder", gameplay, "Flag", 0, 3.5f).gameObject;
        menu.TaskJewel = Build.Image("TaskJewel", menu.TaskHolder).gameObject;
        // PlayButton is kept as the Button component, while the other stored buttons are kept as
        // their GameObjects.
        menu.PlayButton = Build.Button("PlayButton", gameplay, "Play", 0, -4);
        Build.Button("PauseButton", gameplay, "Pause", 8, 4.5f);
        Build.Button("InfoButton", gameplay, "Info", 7, 4.5f);

        // Pause: resume and home.
        menu.PausePanel = Build.UI("PausePanel", canvas).Hidden();
        // The resume and home buttons are not stored in any field, so they are reached only by
        // name.
        Build.Button("ResumeButton", menu.PausePanel, "Play");
        Build.Button("PauseHomeButton", menu.PausePanel, "Home", 0, -2);

        // Time up: bonus time for 1500 coins, or the promotion when there are fewer.
        var timeUp = menu.TimeUpPanel = Build.UI("TimeUpPanel", canvas).Hidden();
        Build.Text("ContinueText", timeUp, "Continue playing for 5sec?", 0, 2);
        menu.CoinsLeftImage = Build.Image("CoinsLeftImage", timeUp, "Coins", -2, 0);
        menu.TotalCoins = Build.Text("TotalCoins", menu.CoinsLeftImage.gameObject);
        menu.KeysEarnedImage = Build.Image("KeysEarnedImage", timeUp, "Key", 2, 0);
        menu.TotalKeysTimeUp = Build.Text("TotalKeysTimeUp", menu.KeysEarnedImage.gameObject);
        menu.NotEnoughCoinsImage = Build.Image("NotEnoughCoinsImage", timeUp, "NotEnoughCoins", 0, -1).gameObject;
        Build.Text("NotEnoughCoinsText", menu.NotEnoughCoinsImage, "Not enough coins.");
        menu.YesButton = Build.Button("YesButton", timeUp, "Yes", -2, -3).gameObject;
        menu.YesButton.Clips(Build.Clip("ButtonPulse", 0.3f));
        // The promotion button sits at the same place as YesButton, (-2, -3), and each gets its
        // own ButtonPulse clip.
        menu.PromotionButton = Build.Button("PromotionButton", timeUp, "Promotion", -2, -3).gameObject;
        menu.PromotionButton.Clips(Build.Clip("ButtonPulse", 0.3f));
        Build.Button("NoButton", timeUp, "No", 2, -3);
        menu.DragonTimeUp = Build.Image("DragonTimeUp", timeUp, "Dragon", 0, 3).gameObject;
        menu.DragonTimeUp.Clips(Build.Clip("ZmajFlyIn1", 0.5f));

        // Finished: keys won, points, coins, home and restart.
        var finished = menu.GameFinishedPanel = Build.UI("GameFinishedPanel", canvas).Hidden();
        menu.FinishMessage = Build.Text("FinishMessage", finished, "", 0, 3);
        var keys = Enumerable.Range(1, 6).Select(i =>
        {
            // With i - 3.5 the six keys run from -2.5 to 2.5, one unit apart and centred on the
            // panel.
            var key = Build.UI("Key" + i, finished, i - 3.5f, 1.5f);
            Build.Image("Key", key, "Key");
            key.Clips(Build.Clip("KeyOut", 0.2f));
            return key;
        }).ToArray();
        (menu.Key1, menu.Key2, menu.Key3, menu.Key4, menu.Key5, menu.Key6) = (keys[0], keys[1], keys[2], keys[3], keys[4], keys[5]);
        // keyParticle[n] is the particle child of Key(n + 1), in the same order as the keys.
        menu.keyParticle = keys.Select(k => Build.Obj("KeyParticle", k).Add<ParticleSystem>()).ToArray();
        menu.FinishScoreText = Build.Text("FinishScoreText", finished, "", 0, 0);
        menu.CoinsImage = Build.Image("CoinsImage", finished, "Coins", -1, -1);
        menu.FinishCoinsEarned = Build.Text("FinishCoinsEarned", finished, "", 0, -1);
        menu.ButtonHome = Build.Button("ButtonHome", finished, "Home", -2, -3).gameObject;
        menu.ButtonHome.Clips(Build.Clip("ButtonIn", 0.3f));
        menu.ButtonRestart = Build.Button("ButtonRestart", finished, "Restart", 2, -3).gameObject;
        menu.ButtonRestart.Clips(Build.Clip("ButtonIn", 0.3f));
        // This clip is only stored in the field; no Animation here holds it.
        menu.MenuOpenAnimation = Build.Clip("MenuOpen", 0.3f);

        // Overlays: the tutorial, the countdown and the achievement.
        menu.TutorialPanel = Build.UI("TutorialPanel", canvas).Hidden();
        menu.TutorialPanel.Clips(Build.Clip("TutorialOut", 0.3f));
        menu.TutorialHeader = Build.Text("TutorialHeader", menu.TutorialPanel, "", 0, 3);
        menu.TutorialText = Build.Text("TutorialText", menu.TutorialPanel, "", 0, 1);
        Build.Button("CloseTutorialButton", menu.TutorialPanel, "Ok", 0, -3);
        menu.CountdownPanel = Build.UI("CountdownPanel", canvas).Hidden();
        menu.CountdownPanel.Add<CountdownScript>();
        // The countdown clip lasts 1.5 seconds and calls PlayCountdownSound at 0.1 seconds.
        menu.CountdownPanel.Clips(Build.Clip("CountdownAnimation", 1.5f, (0.1f, "PlayCountdownSound")));
        // The panel stays active but sits at y 8, above the top row of widgets at 4.5. Its clip
        // calls AchiOnOff when it ends.
        menu.AchiPanel = Build.UI("AchiPanel", canvas, 0, 8);
        menu.AchiPanel.Add<AchiOnOffScript>();
        menu.AchiPanel.Clips(Build.ClipEnd("AchiAnimation", "AchiOnOff", 1.5f));
        menu.AchiIcon = Build.Image("AchiIcon", menu.AchiPanel);
        // The icons are AchiJewel1 to AchiJewel10.
        menu.Icons = Build.Sprites("AchiJewel", 10);

        controller = Build.Obj("GameController");
        // CandyHolder has no parent and is not returned, so other code can reach it only by name.
        Build.Obj("CandyHolder");
        return canvas;
    }
}
