using System.Linq;
using UnityEngine;
using Xunit;

public class GameSelectionTests
{
    /// <summary>The menu's Play button: the game selection, once its scripts have started.</summary>
    static GameSelectionScript Open()
    {
        Play.Do("send Canvas StartLevel GameSelection", "wait 0.1");
        // Looks the script up by object name in the scene that StartLevel switched to, so it must
        // run after the wait above.
        return Play.Find("GameSelection").GetComponent<GameSelectionScript>();
    }


    /// <summary>Taps the page dots one after another, each once the slide before it has ended.</summary>
    static string[] PageTaps(params int[] pages) => pages.SelectMany(p => new[] { "send MoveCenter MoveToIndex " + p, "wait 0.4" }).ToArray();

    [Fact]
    public void PlayOpensTheSelectionAndTheBackKeyOrButtonGoesBack()
    {
        Play.Fresh();
        Play.Do("send Canvas StartLevel GameSelection");
        Assert.Equal("GameSelection", Host.SceneName);
        Play.Do("key escape");
        Assert.Equal("MainScene", Host.SceneName);
        Assert.Contains("[ad] interstitial back", Play.Said());
        Play.Do("send Canvas StartLevel GameSelection", "send GameSelection BackToMainScene");
        Assert.Equal("MainScene", Host.SceneName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Saved keys are 6, 4 and 1, so the total reads 11 out of 60, which is six keys for each of
    /// ten games.
    /// </summary>
    [Fact]
    public void SelectionShowsTheSavedProgress()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("TotalCoins", 2500);
        PlayerPrefs2.SetIntArray("KeysOnGames", new[] { 6, 4, 0, 0, 0, 0, 0, 0, 0, 1 });
        PlayerPrefs2.SetIntArray("PointsForGames", new[] { 1200, 300, 200, 0, 0, 0, 0, 0, 0, 50 });
        PlayerPrefs2.SetBoolArray("UnlockedGames", new[] { true, false, false, false, false, false, false, false, true, false });
        Play.Restart();
        var s = Open();

        Assert.Equal("Color the jewel", s.GameName[0].text);
        Assert.Equal("Count the jewel", s.GameName[9].text);
        Assert.Equal(new[] { "KeyOn", "KeyOn", "KeyOn", "KeyOn", "KeyOff", "KeyOff" }, s.KeysGame2.Select(k => k.sprite.name));
        Assert.Equal("x3", s.KeysNeededFor2.text);
        Assert.Equal("x51", s.KeysNeededFor10.text);
        // Game 2 is unlocked with enough keys; game 3 has enough keys but is not unlocked; game 10 is
        // unlocked without enough keys.
        Assert.Equal(new[] { false, true, true }, new[] { 0, 1, 8 }.Select(d => s.DoorHolder[d].activeSelf));
        // Each play button shows only where its door is gone, the opposite of the door flags
        // above.
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 8 }.Select(d => s.PlayButtons[d].activeSelf));
        Assert.Equal(new[] { "1200 pts", "300 pts", "", "" }, new[] { s.GameScore1, s.GameScore2, s.GameScore3, s.GameScore10 }.Select(t => t.text));
        Assert.Equal("2500", s.TotalCoinsText.text);
        Assert.Equal("11/60", s.TotalKeysText.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DoorOpensWithEnoughKeysAndStaysOpenElseThePhoneVibrates()
    {
        Play.Fresh();
        var s = Open();
        // The wait lets the slide to index 1 end before door 0 is tapped; with a fresh save there
        // are too few keys, so the closing animation plays.
        Play.Do("send MoveCenter MoveToIndex 1", "wait 0.5", "send GameSelection PlayDoorLockAnim 0");
        Assert.True(s.DoorHolder[0].GetComponent<Animation>().IsPlaying("LockDoorClose"));
        // Only after the animation has had a second does the refusal show, as a vibration, with
        // the door still up.
        Play.Do("wait 1");
        Assert.Contains("[phone] vibrates", Play.Said());
        Assert.True(s.DoorHolder[0].activeSelf);

        // Three keys on the first game are enough for this door, and Restart makes the scripts
        // read the new save.
        PlayerPrefs2.SetIntArray("KeysOnGames", new[] { 3, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        Play.Restart();
        s = Open();
        Assert.True(s.DoorHolder[0].activeSelf);
        Play.Do("send MoveCenter MoveToIndex 1", "wait 0.5", "send GameSelection PlayDoorLockAnim 0");
        Assert.True(s.DoorHolder[0].GetComponent<Animation>().IsPlaying("LockDoorOpen"));
        Play.Do("wait 1");
        Assert.False(s.DoorHolder[0].activeSelf);
        Assert.True(s.PlayButtons[0].activeInHierarchy);
        Assert.DoesNotContain("[phone] vibrates", Play.Said());

        // Leaving and opening the screen again shows that the open door was saved, not just hidden
        // in this scene.
        Play.Do("send GameSelection BackToMainScene");
        s = Open();
        Assert.False(s.DoorHolder[0].activeSelf);
        Assert.True(s.PlayButtons[0].activeSelf);
        // The unlocked flags are saved as comma-joined numbers, so the first game's flag reads 1.
        Assert.StartsWith("1,0", PlayerPrefs.GetString("UnlockedGames"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArrowsPagesAndSwipesSlideTheCarousel()
    {
        Play.Fresh();
        Open();
        var move = Play.Find("MoveCenter").GetComponent<GameLeftRightMove>();
        // At index 0 the left arrow button starts disabled.
        Assert.False(move.ButtonLeft.interactable);

        // The right arrow; a second tap while the games slide is refused.
        Play.Do("send MoveCenter LeftButtonMove", "send MoveCenter LeftButtonMove");
        Assert.Equal(1, GameLeftRightMove.IndexInCenter);
        // Both games stay shown during the slide, and the one that left the centre is hidden only
        // once the slide has ended.
        Assert.True(Play.Shown("Game1") && Play.Shown("Game2"));
        Play.Do("wait 0.5");
        Assert.False(Play.Shown("Game1"));
        Assert.True(GameLeftRightMove.clickable && move.ButtonLeft.interactable);
        Assert.Equal(new[] { "PageOff", "PageOn", "PageOff" }, move.Pages.Take(3).Select(p => p.sprite.name));

        Play.Do("drag SwipeArea -300 0", "wait 0.5");
        Assert.Equal(2, GameLeftRightMove.IndexInCenter);
        // A drag of 100 pixels is too short to move, while 300 pixels in either direction moves
        // one game.
        Play.Do("drag SwipeArea 100 0", "wait 0.5");
        Assert.Equal(2, GameLeftRightMove.IndexInCenter);
        Play.Do("drag SwipeArea 300 0", "wait 0.5", "send MoveCenter RightButtonMove", "wait 0.5");
        Assert.Equal(0, GameLeftRightMove.IndexInCenter);
        Assert.False(move.ButtonLeft.interactable);

        Play.Do("send MoveCenter MoveToIndex 9", "wait 0.5");
        Assert.True(Play.Shown("Game10") && !Play.Shown("Game1"));
        // At the last game, index 9, the right arrow button is disabled and the tenth page dot is
        // lit.
        Assert.False(move.ButtonRight.interactable);
        Assert.Equal("PageOn", move.Pages[9].sprite.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SixPageTapsInOrderUnlockEveryGame()
    {
        Play.Fresh();
        Open();
        // The same taps ending on 5 instead of 6 unlock nothing.
        Play.Do(PageTaps(4, 0, 4, 0, 4, 5));
        Assert.False(GeneralSettings.UnlockedGames[0]);
        // The run ending on 6 unlocks every game, fills every game's keys to 6, sets the coins to
        // 20000 and saves both.
        Play.Do(PageTaps(4, 0, 4, 0, 4, 6));
        Play.Do("wait 0.1");
        var s = Play.Find("GameSelection").GetComponent<GameSelectionScript>();
        Assert.All(s.DoorHolder, door => Assert.False(door.activeSelf));
        Assert.Equal("60/60", s.TotalKeysText.text);
        Assert.Equal("20000", s.TotalCoinsText.text);
        Assert.True(Play.Shown("Game7"));
        Assert.Equal(20000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("6,6,6,6,6,6,6,6,6,6", PlayerPrefs.GetString("KeysOnGames"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RateDialogOnANewDayClosesAndOpensTheChosenGame()
    {
        // The dialog must close whichever way it is answered, so each answer gets a fresh save on
        // a new day.
        foreach (var answer in new[] { "send RateScript ClickedStar 5", "send RateScript ClickedNo", "send RateScript ClickedLater", "key escape" })
        {
            Play.Fresh();
            MainMenuTests.ComeBackNextDay();
            Open();
            Play.Do("send GameSelection LoadLevelScene BreakTheCandy");
            Assert.True(Play.Shown("RateDialog"));
            Play.Do(answer, "wait 0.5");
            string said = Play.Said();
            Assert.Contains("Error contacting Android", said);
            Assert.Equal("BreakTheCandy", Host.SceneName);
            Assert.Empty(Host.Errors);
        }
    }

    [Fact]
    public void RateDialogOnlyOnANewDayForAReturningPlayerWhoHasNotRated()
    {
        void NoDialog()
        {
            Open();
            Play.Do("send GameSelection LoadLevelScene ColorTheCandy");
            Assert.False(Play.Shown("RateDialog"));
            Assert.Equal("ColorTheCandy", Host.SceneName);
        }
        Play.Fresh();
        Play.Do("send Canvas SetRewardCollected");
        // A first visit to the app does not show the dialog.
        NoDialog();                          // the first time in the app
        Play.Restart();
        NoDialog();                          // back on the same day

        MainMenuTests.ComeBackNextDay();
        Open();
        Play.Do("send GameSelection LoadLevelScene ColorTheCandy", "send RateScript ClickedLater", "wait 0.5");
        // LoadLevel only asks for the scene; the frame that follows loads it.
        Application.LoadLevel("MainScene");
        Host.Frame();
        NoDialog();                          // later the same day

        MainMenuTests.ComeBackNextDay();
        Open();
        Play.Do("send GameSelection LoadLevelScene ColorTheCandy", "send RateScript ClickedNo", "wait 0.5");
        MainMenuTests.ComeBackNextDay();
        NoDialog();                          // rated
        Assert.Empty(Host.Errors);
    }
}
