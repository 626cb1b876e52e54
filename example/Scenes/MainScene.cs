using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The main menu. The "Canvas" holds the menu's scripts (MenuManager, MainSceneBackButton,
    /// MainSceneScript, SettingsManager, DailyRewardScript), the main buttons and the panels:
    /// EmptyPanel (shown first), ExitPanel, ShopPanel and DailyRewardPanel. "CantBuyManager" holds
    /// the popup that every purchase opens, since the store sells nothing here. The buttons only
    /// show where a player taps; the README names what each one calls.
    /// </summary>
    static void MainScene()
    {
        var canvas = Build.UI("Canvas", null);
        var manager = canvas.Add<MenuManager>();
        var back = canvas.Add<MainSceneBackButton>();
        canvas.Add<MainSceneScript>();
        var settings = canvas.Add<SettingsManager>();
        var reward = canvas.Add<DailyRewardScript>();

        // The main screen: play, the two score screens, the shop, the switches, remove ads and restore.
        Build.Button("PlayButton", canvas, "Play");
        Build.Button("LeaderboardButton", canvas, "Leaderboard", -3, -2);
        Build.Button("AchievementsButton", canvas, "Achievements", 3, -2);
        Build.Button("ShopButton", canvas, "Shop", 7.5f, 4);
        Sprite[] OnOff(string name) => new[] { Build.Sprite(name + "On"), Build.Sprite(name + "Off") };
        settings.MusicButton = Build.Button("MusicButton", canvas, null, -7.5f, -4);
        settings.MusicOnOff = OnOff("Music");
        settings.SoundButton = Build.Button("SoundButton", canvas, null, -6, -4);
        settings.SoundOnOff = OnOff("Sound");
        settings.VibrationButton = Build.Button("VibrationButton", canvas, null, -4.5f, -4);
        settings.VibrationOnOff = OnOff("Vibration");
        back.RemoveAds = Build.Button("RemoveAds", canvas, "NoAds", 1.5f, -4).gameObject;
        back.Restore = Build.Button("Restore", canvas, "Restore", -1.5f, -4).gameObject;

        back.MenuManager = manager;
        manager.CurrentMenu = back.EmptyPanel = Build.UI("EmptyPanel", canvas);
        back.ExitPanel = Build.UI("ExitPanel", canvas).Hidden();
        Build.Text("ExitText", back.ExitPanel, "Exit the game?", 0, 1);
        Build.Button("ExitYesButton", back.ExitPanel, "Yes", -2, -1);
        Build.Button("ExitNoButton", back.ExitPanel, "No", 2, -1);

        var shop = Build.UI("ShopPanel", canvas).Hidden();
        Build.Button("SmallCoinsButton", shop, "Coins4500", -4, 0);
        Build.Button("MediumCoinsButton", shop, "Coins15000", 0, 0);
        Build.Button("LargeCoinsButton", shop, "Coins35000", 4, 0);
        Build.Button("ShopCloseButton", shop, "Close", 7.5f, 4);

        // Six days of coins: today shines on green, days collected show plain, days to come in shadow.
        reward.DailyRewardPanel = Build.UI("DailyRewardPanel", canvas).Hidden();
        reward.dailyRewards = Enumerable.Range(1, 6).Select(i =>
        {
            var day = Build.UI("Day" + i, reward.DailyRewardPanel, 2.5f * i - 8.75f, 0);
            Build.Text("Coins", day, DailyRewardScript.DailyRewardAmount[i - 1].ToString(), 0, -1);
            return new DailyReward
            {
                GreenBG = Build.Image("GreenBG", day, "GreenBG").gameObject,
                Shine = Build.Image("Shine", day, "Shine").gameObject,
                Shadow = Build.Image("Shadow", day, "Shadow").gameObject,
                DayTitle = Build.Text("DayTitle", day, "Day " + i, 0, 1),
                ParticleShine = Build.Obj("ParticleShine", day).Add<ParticleSystem>(),
            };
        }).ToArray();
        Build.Button("CollectButton", reward.DailyRewardPanel, "Collect", 0, -3);

        var cantBuy = Build.UI("CantBuyManager", canvas).Add<CantBuyManager>();
        cantBuy.CantBuyPanel = Build.UI("CantBuyPanel", cantBuy.gameObject).Hidden();
        cantBuy.CantBuyPanel.Clips(Build.Clip("CantBuyInapp", 0.3f), Build.Clip("CantBuyInappClose", 0.3f));
        Build.Text("CantBuyText", cantBuy.CantBuyPanel, "Purchases are not available.", 0, 1);
        Build.Button("CantBuyCloseButton", cantBuy.CantBuyPanel, "Ok", 0, -1);
    }
}
