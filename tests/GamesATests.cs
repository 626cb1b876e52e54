using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Steps the game tests share: what a player reads and taps.</summary>
static class Round
{
    /// <summary>Opens the game (its tutorial shows on the first visit), closes the tutorial and
    /// plays until the countdown ends.</summary>
    public static void Begin(int game, bool firstVisit = true)
    {
        Play.OpenGame(game);
        Play.Do("wait 0.1");
        Assert.Equal(firstVisit, Play.Shown("TutorialPanel"));
        Play.Do("send GameController SetNotFirstTime", "send GameController CloseTutorial", "wait 0.4",
            "send GameController StartTime", "wait 1.6");
        Assert.False(Play.Shown("TutorialPanel"));
    }

    public static string Text(string name) => Play.Find(name).GetComponent<Text>().text;

    public static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;

    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>Taps the object by its name, name#n where several share it.</summary>
    public static void Tap(GameObject go) =>
        Play.Do("tap " + go.name + "#" + (Host.FindAllActive(go.name).ToList().IndexOf(go) + 1));

    /// <summary>Breaks every jewel of Break's board, each with as many taps as it takes.</summary>
    public static void BreakBoard()
    {
        foreach (var jewel in Tagged("BreakCandy"))
            while (!jewel.GetComponent<Animation>().IsPlaying("Break")) Tap(jewel);
        Play.Do("wait 0.25");
    }

    /// <summary>Waits for the time-up panel and checks the stars and coins it pays.</summary>
    public static void TimeUp(int stars, int points)
    {
        Play.Do("wait 40");
        Assert.True(Play.Shown("TimeUpPanel"));
        Assert.Equal((stars, stars * 100, points), (CanvasMenuScript.KeysEarned, CanvasMenuScript.CoinsEarned, CanvasMenuScript.PointsEarned));
        Assert.Equal("X " + stars, Text("TotalKeysTimeUp"));
        Assert.Empty(Host.Errors);
    }
}

public class GamesATests
{
    static int State(GameObject jewel) => jewel.GetComponent<CandyForCollorClass>().state;

    [Fact]
    public void ColorFlipsJewelsAndAOneColourBoardScoresAndLeadsOn()
    {
        Play.Fresh();
        Round.Begin(0);
        var jewels = Round.Tagged("ColorCandy");
        Assert.Equal(4, jewels.Length);
        // A jewel of the larger colour flipped leaves two colours: no score.
        var many = jewels.GroupBy(State).OrderByDescending(g => g.Count()).First().First();
        string sprite = Round.Sprite(many);
        Play.Said();
        Round.Tap(many);
        Assert.NotEqual(sprite, Round.Sprite(many));
        Assert.Contains("[sound] GlassClickSound", Play.Said());
        Assert.Equal("0pts", Round.Text("ScoreText"));
        Round.Tap(many);

        // Turning the second colour's jewels scores 65 points for each.
        int second = jewels.Count(j => State(j) == 2);
        foreach (var jewel in jewels.Where(j => State(j) == 2)) Round.Tap(jewel);
        Assert.Equal(second * 65 + "pts", Round.Text("ScoreText"));
        Assert.Contains("[sound] CorrectSound", Play.Said());
        Assert.Equal(6, Round.Tagged("ColorCandy").Length);
        Play.Do("wait 0.1");
        Assert.True(float.Parse(Round.Text("TimerText")) > 20);

        int boards = 1;
        for (; ColorTheCandyScript.currentScore < 1500; boards++)
            foreach (var jewel in Round.Tagged("ColorCandy").Where(j => State(j) == 2)) Round.Tap(jewel);
        Round.TimeUp(1, ColorTheCandyScript.currentScore);
        // Color's achievement counts the longest round: 20 s and 1 s a board.
        Assert.Equal(20 + boards, GeneralSettings.AchiSum[0]);
    }

    [Fact]
    public void BreakTakesOneTwoOrThreeTapsAndAClearedBoardLeadsOn()
    {
        Play.Fresh();
        Round.Begin(1);
        Play.Said();
        Play.Do("tap CandyOne0", "wait 0.25");
        Assert.Contains("[sound] BreakingGlassSound", Play.Said());
        Assert.Equal("85pts", Round.Text("ScoreText"));
        Round.BreakBoard();
        Assert.Equal(6, Round.Tagged("BreakCandy").Length);

        // From level 4 a jewel takes two taps, from level 9 three: each tap but the last cracks it.
        while (TapTheCandyScript.currentLevel < 9) Round.BreakBoard();
        Assert.Equal(10, GeneralSettings.AchiSum[1]);
        int score = TapTheCandyScript.currentScore;
        var jewel = Play.Find("CandyThree0");
        Play.Do("tap CandyThree0");
        Assert.Equal("GreenJewelCracked", Round.Sprite(jewel));
        Assert.Contains("[sound] GlassClickSound", Play.Said());
        Play.Do("tap CandyThree0", "wait 0.25");
        Assert.Equal(("GreenJewelCrackedTwice", score), (Round.Sprite(jewel), TapTheCandyScript.currentScore));
        Play.Do("tap CandyThree0", "wait 0.25");
        Assert.Equal(score + 85, TapTheCandyScript.currentScore);
        Round.TimeUp(3, score + 85);
    }

    [Fact]
    public void CollectTakesTheFrontJewelIntoTheBoxOfItsColour()
    {
        Play.Fresh();
        Round.Begin(2);
        var game = Play.Find("GameController").GetComponent<CollecTheCandyScript>();
        GameObject Front() => (GameObject)game.InstantiatedCandies[0];
        int Box() => Front().GetComponent<CollectCandyClass>().GoesInBox + 1;
        Assert.StartsWith(new[] { "Red", "Blue", "Green", "Yellow" }[Box() - 1], Round.Sprite(Front()));

        // A wrong box wiggles the jewel and vibrates; taps wait for the wiggle's end.
        var front = Front();
        Play.Said();
        Play.Do("tap Box" + (Box() % 4 + 1), "tap Box" + Box());
        Assert.True(front.GetComponent<Animation>().IsPlaying("CandyWiggle"));
        Assert.Contains("[phone] vibrates", Play.Said());
        Assert.Equal((front, 0), (Front(), CollecTheCandyScript.currentScore));

        // Each hit in box 2 counts for the achievement.
        int blue = Box() == 2 ? 1 : 0;
        Play.Do("wait 0.4", "tap Box" + Box(), "wait 0.32");
        Assert.Equal("105pts", Round.Text("ScoreText"));
        Assert.True(front == null);
        Assert.NotEqual(front, Front());
        Assert.Equal(4, Round.Tagged("CollectCandy").Length);

        // While paused, even once a wiggle or a hit's clip ends, or once time is up, the boxes
        // take no taps.
        void PauseAfterAndTap(string step)
        {
            Play.Do(step, "send GameController PauseTimer", "send Canvas ShowPausePanel", "wait 0.4");
            Play.Do("tap Box" + Box(), "wait 0.4", "send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 2");
        }
        PauseAfterAndTap("wait 0.02");
        PauseAfterAndTap("tap Box" + (Box() % 4 + 1));
        Assert.Equal(105, CollecTheCandyScript.currentScore);
        blue += Box() == 2 ? 1 : 0;
        PauseAfterAndTap("tap Box" + Box());
        Assert.Equal(210, CollecTheCandyScript.currentScore);

        while (CollecTheCandyScript.currentScore < 2500)
        {
            blue += Box() == 2 ? 1 : 0;
            Play.Do("tap Box" + Box(), "wait 0.32");
        }
        Assert.Equal(blue, GeneralSettings.AchiSum[2]);
        Round.TimeUp(1, 24 * 105);
        Play.Do("tap Box" + Box(), "wait 0.4");
        Assert.Equal(24 * 105, CollecTheCandyScript.currentScore);
    }

    [Fact]
    public void FindScoresTheFlagsShapeInEitherColourAndRefusesOthers()
    {
        Play.Fresh();
        Round.Begin(3);
        string Flag() => Play.Find("TaskJewel").GetComponent<Image>().sprite.name;
        GameObject[] Jewels(bool sought) => Host.ActiveObjects
            .Where(j => j.GetComponent<WrapCandyClass>() != null).Where(j => Round.Sprite(j).EndsWith(Flag()) == sought).ToArray();
        Assert.All(Jewels(true), j => Assert.True(j.GetComponent<WrapCandyClass>().isForSearch));
        Assert.NotEmpty(Jewels(false));

        // A jewel of another shape is refused: sound and vibration, each only while switched on.
        var other = Jewels(false)[0];
        Play.Said();
        Round.Tap(other);
        Assert.True(other.GetComponent<Animation>().IsPlaying("FindWrong"));
        Assert.Contains("[sound] WrongSound\n[phone] vibrates", Play.Said());
        (GeneralSettings.SoundOn, GeneralSettings.VibrationOn) = (false, false);
        Round.Tap(other);
        Assert.DoesNotContain("[", Play.Said());
        (GeneralSettings.SoundOn, GeneralSettings.VibrationOn) = (true, true);
        Assert.Equal(0, WrapTheCandyScript.currentScore);

        // A second tap on a found jewel while it leaves counts nothing. A pause as the last one
        // leaves: the next board takes no taps until the resume.
        var first = Jewels(true);
        int diamonds = Flag() == "Diamond" ? first.Length : 0, level = 2;
        Round.Tap(first[0]);
        Round.Tap(first[0]);
        Assert.Equal(80, WrapTheCandyScript.currentScore);
        foreach (var jewel in first.Skip(1)) Round.Tap(jewel);
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "wait 0.35");
        Assert.Equal(2, WrapTheCandyScript.currentLevel);
        Round.Tap(Host.ActiveObjects.First(j => j.GetComponent<WrapCandyClass>() is { isForSearch: true }));
        Assert.Equal(first.Length * 80, WrapTheCandyScript.currentScore);
        Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 2");

        while (WrapTheCandyScript.currentScore < 3000)
        {
            var sought = Jewels(true);
            diamonds += Flag() == "Diamond" ? sought.Length : 0;
            foreach (var jewel in sought) Round.Tap(jewel);
            Play.Do("wait 0.35");
            Assert.Equal(++level, WrapTheCandyScript.currentLevel);
        }
        Assert.Equal(diamonds, GeneralSettings.AchiSum[3]);
        int score = WrapTheCandyScript.currentScore;
        Round.TimeUp(1, score);

        // Once time is up the jewels take no taps.
        Round.Tap(Host.ActiveObjects.First(j => j.GetComponent<WrapCandyClass>() is { isForSearch: true }));
        Assert.Equal(score, WrapTheCandyScript.currentScore);
    }

    [Fact]
    public void MatchSnapsEachJewelOntoItsFrameAndAFullBoardLeadsOn()
    {
        Play.Fresh();
        Round.Begin(4);
        var jewel = Play.Find("ObjekatZaPrevlacenje1");
        Vector3 start = jewel.transform.position;
        Assert.Equal(Round.Sprite(Play.Find("Ram1")), Round.Sprite(Play.Find("ObjekatZaPrevlacenje1/Candy1(Clone)")));

        // Onto another frame: back to its place, a wrong sound and vibration.
        Play.Said();
        Play.Do("drag ObjekatZaPrevlacenje1 Ram2");
        Assert.Equal((start, 0), (jewel.transform.position, MatchTheCandyScript.currentScore));
        Assert.Contains("[sound] WrongSound\n[phone] vibrates", Play.Said());

        // While paused the jewels take no drags.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "drag ObjekatZaPrevlacenje1 Ram1");
        Assert.Equal((start, 0), (jewel.transform.position, MatchTheCandyScript.currentScore));
        Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 2");

        Play.Do("drag ObjekatZaPrevlacenje1 Ram1");
        Assert.Equal(Play.Find("Ram1").transform.position.x, jewel.transform.position.x);
        Assert.Equal(165, MatchTheCandyScript.currentScore);
        Assert.Contains("[sound] DropSound", Play.Said());

        // A full board gives the next: 3 jewels, 4 from level 4, 5 from level 7.
        for (int level = 1; level <= 7; level++)
        {
            int count = level < 4 ? 3 : level < 7 ? 4 : 5;
            Assert.Equal((level, count), (MatchTheCandyScript.currentLevel, Round.Tagged("MatchCandy").Length));
            for (int i = level == 1 ? 2 : 1; i <= count; i++)
                Play.Do($"drag ObjekatZaPrevlacenje{i} Ram{i}");
            Assert.Equal(level, GeneralSettings.AchiSum[4]);
        }
        Round.TimeUp(1, 26 * 165);
        Play.Do("drag ObjekatZaPrevlacenje2 Ram2");
        Assert.Equal(26 * 165, MatchTheCandyScript.currentScore);

        // A pause during the restart's countdown stops the drags too.
        Play.Do("send Canvas ShowGameplayPanel", "send GameController RestartGame", "wait 0.5",
            "send GameController PauseTimer", "send Canvas ShowPausePanel", "drag ObjekatZaPrevlacenje1 Ram1");
        Assert.Equal(0, MatchTheCandyScript.currentScore);
    }
}
