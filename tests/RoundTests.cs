/*
 * Plays whole rounds of Break and Color through the example's own commands and checks the clock,
 * bonus time, the finish panel and the achievement panel. Each test starts with Play.Fresh, writes
 * any needed values into PlayerPrefs, then calls Play.Restart so the start reads them back as a
 * relaunch would. Play.Do fails the test on a refused command or a printed exception, and every
 * test ends by requiring Host.Errors to be empty.
 */
using UnityEngine;
using Xunit;

/// <summary>The round around every game, played on Break (and Color for its achievement).</summary>
public class RoundTests
{
    [Fact]
    public void ARoundPausesSellsBonusTimeFrom1500CoinsAndSavesTheFinish()
    {
        Play.Fresh();
        Round.Begin(1);
        var menu = Play.Find("Canvas").GetComponent<CanvasMenuScript>();
        Assert.Equal("TimerNormal", menu.TimerImage.sprite.name);

        // Pause stops the clock; resume runs it again after the countdown.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel");
        // The timer text is kept while paused so the next asserts can show the clock did not move.
        string paused = menu.TimerText.text;
        Play.Do("wait 2");
        Assert.Equal((true, paused), (Play.Shown("PausePanel"), menu.TimerText.text));
        Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 1");
        // The first second after resuming is the countdown, so the clock text is still the paused
        // one.
        Assert.Equal((true, paused), (Play.Shown("CountdownPanel"), menu.TimerText.text));
        Play.Do("wait 1");
        Assert.NotEqual(paused, menu.TimerText.text);

        while (TapTheCandyScript.currentLevel < 5) Round.BreakBoard();
        // Waits until about three seconds remain, which turns the timer red; a timer text of 17.4
        // gives "wait 14".
        Play.Do($"wait {float.Parse(menu.TimerText.text) - 3:0}");
        Assert.Equal("TimerRed", menu.TimerImage.sprite.name);
        // 27 * 85 is 2295, the score the finish panel shows further down.
        Round.TimeUp(1, 27 * 85);
        Assert.Contains("[sound] TimeUpSound", Play.Said());

        // Below 1500 coins bonus time is refused.
        Assert.Equal((true, true, false), (Play.Shown("NotEnoughCoinsImage"), Play.Shown("PromotionButton"), Play.Shown("YesButton")));
        // With only 1000 coins UseToken buys nothing, so the coins stay at 1000 and the time-up
        // panel stays open.
        Play.Do("send GameController UseToken", "wait 1");
        Assert.Equal((true, 1000), (Play.Shown("TimeUpPanel"), GeneralSettings.TotalCoins));

        // The finished panel saves coins, points and keys, then counts them up.
        Play.Do("send Canvas ShowGameFinishedPanel");
        Assert.Equal("Keep going!", Round.Text("FinishMessage"));
        Play.Do("wait 3");
        Assert.Equal(("2295 points", "+100"), (Round.Text("FinishScoreText"), Round.Text("FinishCoinsEarned")));
        Assert.Contains("[sound] KeySound", Play.Said());
        // Restart saves PlayerPrefs before resetting the statics, so the finish is read back: 1000
        // + 100 = 1100 coins, 2295 points and one key for game 1.
        Play.Restart();
        Assert.Equal((1100, 2295, 1), (GeneralSettings.TotalCoins, GeneralSettings.PointsForGames[1], GeneralSettings.KeysOnGames[1]));
        Play.Do("send Canvas StartLevel GameSelection");
        var selection = Play.Find("GameSelection").GetComponent<GameSelectionScript>();
        // With one key for game 1, its first key image is on and its second is off.
        Assert.Equal(("1100", "1/60", "KeyOn", "KeyOff"), (Round.Text("TotalCoins"), Round.Text("TotalKeys"),
            selection.KeysGame2[0].sprite.name, selection.KeysGame2[1].sprite.name));

        // At 1500 coins Yes buys 5 s: a countdown, then the clock in its last five seconds.
        PlayerPrefs.SetInt("TotalCoins", 1500);
        // The coins written to PlayerPrefs only take effect once the new start reads them.
        Play.Restart();
        Round.Begin(1, firstVisit: false);
        menu = Play.Find("Canvas").GetComponent<CanvasMenuScript>();
        Play.Do("wait 21");
        Assert.True(Play.Shown("YesButton"));
        Play.Do("send GameController UseToken", "wait 1.6");
        // The purchase spends all 1500 coins, and the 1.6 s wait covers the countdown before the
        // clock runs again.
        Assert.Equal((true, 0, "TimerRed"), (Play.Shown("GameplayPanel"), GeneralSettings.TotalCoins, menu.TimerImage.sprite.name));
        // More than 4.8 s left shows the bought 5 s has only just started.
        Assert.True(float.Parse(menu.TimerText.text) > 4.8f);
        Play.Do("wait 5");
        Assert.True(Play.Shown("TimeUpPanel"));

        // Restart: a new board and a full clock; Info opens the tutorial and pauses.
        Play.Do("send Canvas ShowGameplayPanel", "send GameController RestartGame", "wait 1.6");
        Assert.Equal((4, "0pts", "TimerNormal"), (Round.Tagged("BreakCandy").Length, Round.Text("ScoreText"), menu.TimerImage.sprite.name));
        Play.Do("send GameController ShowTutorial");
        paused = menu.TimerText.text;
        Play.Do("wait 1");
        Assert.Equal((true, paused), (Play.Shown("TutorialPanel"), menu.TimerText.text));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheAchievementPanelHoldsBackTheTimeUpPanelUntilItsClipEnds()
    {
        // Color's achievement is a 60 s round: 20 s and eight bonus times of 5 s.
        Play.Fresh();
        // Enough coins for exactly eight purchases of bonus time at 1500 each.
        PlayerPrefs.SetInt("TotalCoins", 8 * 1500);
        Play.Restart();
        Round.Begin(0);
        Play.Do("wait 21");
        for (int i = 0; i < 8; i++)
        {
            Assert.True(Play.Shown("TimeUpPanel"));
            // 7 s covers each countdown plus the 5 s bought, so the clock runs out again before
            // the next pass.
            Play.Do("send GameController UseToken", "wait 7");
        }
        Assert.Equal((60, true, 1000), (GeneralSettings.AchiSum[0], GeneralSettings.AchiUnlocked[0], GeneralSettings.TotalCoins));
        Assert.Contains("[social] achievement YOUR_ACHIEVEMENT_ID_1 at 100%", Play.Said());
        Assert.True(Play.Find("AchiPanel").GetComponent<Animation>().IsPlaying("AchiAnimation"));
        // While the achievement clip plays, the time-up panel stays hidden; it appears once the
        // clip has ended.
        Assert.False(Play.Shown("TimeUpPanel"));
        Play.Do("wait 1.1");
        Assert.True(Play.Shown("TimeUpPanel"));
        Assert.Empty(Host.Errors);
    }
}
