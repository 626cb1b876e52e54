/*
 * Checks the main menu scene through the Play host: music at start, the purchase buttons, the back
 * key moving between panels by MenuManager.CurrentMenu, and the social screens. It also covers the
 * daily reward, which reads and writes the TimeQuit, LevelReward and TotalCoins PlayerPrefs keys,
 * settings switches that must survive Play.Restart, and the store callbacks on InAppManagerScript.
 * One test runs the built game as separate processes under faketime, sharing a prefs file, to move
 * the calendar between visits.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>The player comes back the day after the last collection of the daily reward.</summary>
    public static void ComeBackNextDay()
    {
        // A date one day back, in the invariant culture, makes the reward due when the menu
        // reloads.
        PlayerPrefs.SetString("TimeQuit", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        Play.Restart();
    }

    [Fact]
    public void MenuStartsMusicLaysOutPurchasesAndTheBackKeyMovesBetweenPanels()
    {
        Play.Fresh();
        Assert.Contains("[sound] BackgroundMusic", Play.Said());
        Assert.Equal(0, Play.Find("RemoveAds").transform.localPosition.x);
        Assert.False(Play.Shown("Restore"));
        var menu = Play.Find("Canvas").GetComponent<MenuManager>();

        // From the first panel the back key goes to EmptyPanel.
        Play.Do("key escape");
        Assert.Equal("EmptyPanel", menu.CurrentMenu.name);
        Play.Do("key escape", "send Canvas AppExit");
        Assert.Equal("ExitPanel", menu.CurrentMenu.name);
        // Opening the exit panel shows an interstitial ad.
        Assert.Contains("[ad] interstitial app_exit", Play.Said());
        Play.Do("key escape");
        Assert.Equal("EmptyPanel", menu.CurrentMenu.name);

        // In the shop, the back key closes the can't-buy popup first.
        Play.Do("send Canvas ShowMenu ShopPanel", "send CantBuyManager OpenCantBuy", "key escape", "wait 0.5");
        Assert.False(Play.Shown("CantBuyPanel"));
        Assert.Equal("ShopPanel", menu.CurrentMenu.name);
        Play.Do("key escape");
        Assert.Equal("EmptyPanel", menu.CurrentMenu.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeaderboardAndAchievementsButtonsOpenTheirScreens()
    {
        Play.Fresh();
        Play.Do("send Canvas OpenLeaderboard", "send Canvas OpenAchievements");
        string said = Play.Said();
        Assert.Contains("[social] leaderboard screen", said);
        Assert.Contains("[social] achievements screen", said);
    }

    [Fact]
    public void DailyRewardHighlightsTodayAndCollectingPaysAndSaves()
    {
        Play.Fresh();
        // With two days collected, day 3 is today, day 2 is done and day 4 is still shadowed.
        PlayerPrefs.SetInt("LevelReward", 2);
        ComeBackNextDay();
        Assert.Equal("Today", Play.Find("Day3/DayTitle").GetComponent<Text>().text);
        Assert.True(Play.Shown("Day3/GreenBG") && Play.Shown("Day3/Shine"));
        Assert.False(Play.Shown("Day2/GreenBG") || Play.Shown("Day2/Shadow"));
        Assert.True(Play.Shown("Day4/Shadow"));

        Play.Do("send Canvas SetRewardCollected", "send Canvas ShowMenu EmptyPanel");
        Assert.False(Play.Shown("DailyRewardPanel"));
        // A fresh player's 1000 coins plus 1500 for day 3, saved at once.
        Assert.Equal(1000 + 1500, GeneralSettings.TotalCoins);
        Assert.Equal(2500, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelReward"));
        // The collection rewrites TimeQuit to today, which the next visit compares against.
        Assert.Equal(DateTime.Now.Date, DateTime.Parse(PlayerPrefs.GetString("TimeQuit"), CultureInfo.InvariantCulture).Date);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DailyRewardStreakFollowsTheCalendar()
    {
        // A new file per run, so runs never share saves; every CollectOn process reads and writes
        // it, so the visits must run in order.
        string prefs = Path.Combine(Path.GetTempPath(), "jewel-dates-" + Guid.NewGuid().ToString("N") + ".txt");
        // The dates the player comes back on and collects, and the day shown as today (0: no panel).
        var visits = new (string date, int today)[]
        {
            ("2023-02-24", 1), ("2023-02-24", 0),                   // the first day, then the same day again
            ("2023-02-25", 2), ("2023-02-26", 3), ("2023-02-27", 4), ("2023-02-28", 5),
            ("2023-03-01", 6),                                      // after February 28 in a common year
            ("2023-03-02", 1),                                      // after day 6
            ("2023-03-31", 1),                                      // days missed
            ("2023-04-01", 2),                                      // after a month of 31 days
            ("2023-04-30", 1), ("2023-05-01", 2),                   // after a month of 30 days
            ("2023-12-31", 1), ("2024-01-01", 2),                   // a new year
            ("2024-02-29", 1), ("2024-03-01", 2),                   // after February 29 in a leap year
        };
        // Runs one process per visit in the array's order and compares the whole sequence at once.
        Assert.Equal(visits.Select(v => v.today), visits.Select(v => CollectOn(v.date, prefs)));

        // The phone's language and region change between two visits: the saved date reads the same.
        Assert.Equal(new[] { 3, 4 }, new[] { ("2024-03-02", "en_US.UTF-8"), ("2024-03-03", "de_DE.UTF-8") }.Select(v => CollectOn(v.Item1, prefs, v.Item2)));
    }

    /// <summary>Runs the built example on that date (faketime) and language, collects the reward and
    /// gives the day the panel showed as today, 0 when it did not show.</summary>
    static int CollectOn(string date, string prefs, string language = null)
    {
        // Starts the built game at noon of the given date under faketime, with the prefs path as
        // its argument.
        var start = new ProcessStartInfo("faketime", new[] { date + " 12:00:00", "dotnet", Path.Combine(AppContext.BaseDirectory, "JewelGame.dll"), prefs })
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Without a language the process runs culture-invariant; with one, LC_ALL sets its locale.
        if (language == null) start.Environment["DOTNET_SYSTEM_GLOBALIZATION_INVARIANT"] = "1";
        else start.Environment["LC_ALL"] = language;
        using var game = Process.Start(start);
        // The commands the game reads: list the Today labels, collect, quit. Closing input ends
        // the script.
        game.StandardInput.Write("list Today\nsend Canvas SetRewardCollected\nquit\n");
        game.StandardInput.Close();
        // Matches an output line such as Day3/DayTitle "Today"; reading all output before
        // WaitForExit keeps a full pipe from blocking the process.
        var today = Regex.Match(game.StandardOutput.ReadToEnd(), @"Day(\d)/DayTitle ""Today""");
        game.WaitForExit();
        return today.Success ? int.Parse(today.Groups[1].Value) : 0;
    }

    static string[] Icons() =>
        new[] { "MusicButton", "SoundButton", "VibrationButton" }.Select(b => Play.Find(b).GetComponent<Image>().sprite.name).ToArray();

    [Fact]
    public void SettingsSwitchesFlipSwapTheirIconsAndAreSaved()
    {
        Play.Fresh();
        Play.Do("send Canvas Music");
        // Music toggles the volume between 0 and 0.1; the third Music call below turns it off
        // again.
        Assert.Equal(0, SoundManager.backgroundMusic.volume);
        Play.Do("send Canvas Music");
        Assert.Equal(0.1f, SoundManager.backgroundMusic.volume);
        Play.Do("send Canvas Music", "send Canvas Sound", "send Canvas Vibration");
        Assert.Equal(new[] { "MusicOff", "SoundOff", "VibrationOff" }, Icons());

        Play.Restart();
        Assert.False(GeneralSettings.MusicOn || GeneralSettings.SoundOn || GeneralSettings.VibrationOn);
        Assert.Equal(new[] { "MusicOff", "SoundOff", "VibrationOff" }, Icons());
        // Saved off, music does not start after the restart.
        Assert.False(SoundManager.backgroundMusic.isPlaying);
        Play.Do("send Canvas Music", "send Canvas Sound", "send Canvas Vibration");
        Assert.True(SoundManager.backgroundMusic.isPlaying);
        Assert.Equal(new[] { "MusicOn", "SoundOn", "VibrationOn" }, Icons());
    }

    [Fact]
    public void PurchasesPayCoinsAndTurnAdsOffAndTheCantBuyPopupOpensAndCloses()
    {
        Play.Fresh();
        // Buying stays off until the store calls SetCanBuy.
        Assert.False(InAppManagerScript.canBuyInApp);
        Play.Do("send Canvas ShowMenu ShopPanel", "send CantBuyManager OpenCantBuy");
        Assert.True(Play.Shown("CantBuyPanel") && MainSceneBackButton.cantBuyOpened);
        Play.Do("send CantBuyManager CloseCantBuy", "wait 0.5");
        Assert.False(Play.Shown("CantBuyPanel") || MainSceneBackButton.cantBuyOpened);

        // The store's answers: only the store calls them.
        var store = Play.Find("GeneralSettings").GetComponent<InAppManagerScript>();
        store.SetCanBuy("yes");
        Assert.True(InAppManagerScript.canBuyInApp);
        var removeAds = Play.Find("RemoveAds");
        // Three packs pay coins and removeAds pays none; every purchase turns ads off and hides
        // RemoveAds, so both are switched back on before each.
        foreach (var (inApp, coins) in new[] { ("small", 4500), ("medium", 15000), ("large", 35000), ("removeAds", 0) })
        {
            store.SetAdsOn("yes");
            removeAds.SetActive(true);
            int before = GeneralSettings.TotalCoins;
            store.InAppKupljen(inApp);
            Assert.Equal(before + coins, GeneralSettings.TotalCoins);
            Assert.False(InAppManagerScript.adsOn || removeAds.activeSelf);
        }
        Assert.Equal(1000 + 4500 + 15000 + 35000, PlayerPrefs.GetInt("TotalCoins"));
        // The default of 1 makes a missing key fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("ADS", 1));
        Assert.Contains("[ad] banner hidden", Play.Said());

        // The menu shows the remove-ads button only while ads are on.
        store.SetAdsOn("yes");
        // Reloading the scene lays out the menu again from adsOn.
        Play.Do("send Canvas StartLevel MainScene");
        Assert.True(Play.Shown("RemoveAds"));
        store.SetAdsOn("no");
        Play.Do("send Canvas StartLevel MainScene");
        Assert.False(Play.Shown("RemoveAds"));
        Assert.Empty(Host.Errors);
    }
}
