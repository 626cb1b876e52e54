/*
 * Drives the Don't blast, Throw, Weigh, Smash and Count games (indices 5 to 9), and all ten games
 * for pause and restart, through the Play host's typed commands. Each test starts with Play.Fresh
 * and opens a game with Open. It then taps, sends messages and waits in game time, and checks the
 * score label, the scripts' static scores and GeneralSettings.AchiSum. Play.Said is read in Open
 * before any step, so the exact sound and vibration strings compared later come only from the
 * test's own steps. Most tests end by asserting Host.Errors is empty.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Don't blast, Throw, Weigh, Smash and Count, played through their scenes.</summary>
public class GamesBTests
{
    /// <summary>Opens the game, closes the tutorial, presses Play and waits out the countdown.</summary>
    static void Open(int game)
    {
        Play.OpenGame(game);
        // SetNotFirstTime and CloseTutorial skip the tutorial, StartTime presses Play, and the 1.6
        // s wait outlasts the start countdown so the board takes input when Open returns.
        Play.Do("send GameController SetNotFirstTime", "send GameController CloseTutorial",
            "send GameController StartTime", "wait 1.6");
        // Discards what opening the game logged, so later Said checks can compare whole strings.
        Play.Said();
    }

    /// <summary>
    /// Reads the label as shown, for example "60pts", so tests compare strings and not the static
    /// score.
    /// </summary>
    static string Score => Play.Find("ScoreText").GetComponent<Text>().text;

    /// <summary>
    /// Parses with the invariant culture, so a label such as "19.84" reads the same whatever
    /// culture the test host runs in.
    /// </summary>
    static float Timer => float.Parse(Play.Find("TimerText").GetComponent<Text>().text, CultureInfo.InvariantCulture);

    static bool Playing(string name, string clip) => Play.Find(name).GetComponent<Animation>().IsPlaying(clip);

    static string SpriteOf(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>Taps the object by the word a player types: its name, #n among those that share it.</summary>
    static void Tap(GameObject go) =>
        Play.Do("tap " + go.name + "#" + (Host.FindAllActive(go.name).ToList().IndexOf(go) + 1));

    /// <summary>Lets frames pass until an active object passes the test.</summary>
    static GameObject WaitFor(Func<GameObject, bool> test)
    {
        // Polls at most 500 times 0.02 s, about 10 s of game time, and throws rather than hanging
        // a test whose object never appears.
        for (int i = 0; i < 500; i++)
        {
            var found = Host.ActiveObjects.FirstOrDefault(test);
            // Returns the first match in Host.ActiveObjects order, not necessarily the oldest
            // object.
            if (found != null) return found;
            Play.Do("wait 0.02");
        }
        throw new Xunit.Sdk.XunitException("nothing came");
    }

    [Fact]
    public void DontBlastScoresTheTaskJewelsAndRefusesAnotherUntilItsClipEnds()
    {
        Play.Fresh();
        Open(5);
        string task = Play.Find("TaskJewel").GetComponent<Image>().sprite.name;
        var jewels = GameObject.FindGameObjectsWithTag("ExplodeCandy");
        var right = jewels.Where(j => SpriteOf(j) == task).ToList();
        // A board holds two or three jewels of the task's sprite among the rest.
        Assert.InRange(right.Count, 2, 3);

        Tap(jewels.First(j => SpriteOf(j) != task));
        // This tap lands while the wrong jewel's clip still plays, so it scores nothing and logs
        // nothing: only the wrong sound and vibration show below.
        Tap(right[0]);
        Assert.Equal("0pts", Score);
        Assert.Equal("[sound] WrongSound\n[phone] vibrates\n", Play.Said());

        // Lets the wrong clip end, so the next taps count.
        Play.Do("wait 0.4");
        // A second tap on a jewel while its clip plays counts nothing.
        Tap(right[0]);
        Tap(right[0]);
        Assert.Equal("60pts", Score);
        foreach (var jewel in right.Skip(1)) Tap(jewel);
        // Each task jewel pays 60, so three of them read "180pts".
        Assert.Equal(right.Count * 60 + "pts", Score);
        Assert.EndsWith("[sound] GlassClickSound\n[sound] CorrectSound\n", Play.Said());

        Play.Do("wait 0.3");
        // A destroyed Unity object compares equal to null, so this checks that the whole old board
        // was removed, not only the task jewels.
        Assert.All(jewels, j => Assert.True(j == null));
        task = Play.Find("TaskJewel").GetComponent<Image>().sprite.name;
        var next = GameObject.FindGameObjectsWithTag("ExplodeCandy").Where(j => SpriteOf(j) == task).ToList();
        Tap(next[0]);
        // Example: with two task jewels on the first board, three taps in all give 180.
        int score = (right.Count + 1) * 60;
        Assert.Equal(score + "pts", Score);

        // While paused, or once time is up, the jewels take no taps.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel");
        Tap(next[1]);
        Assert.Equal(score, ExplodeTheCandyScript.currentScore);
        // Resuming and waiting 25 s outlasts the round's 20 s clock, so the time-up panel is up
        // for the last tap.
        Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 25");
        Assert.True(Play.Shown("TimeUpPanel"));
        Tap(next[1]);
        Assert.Equal(score, ExplodeTheCandyScript.currentScore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBombEndsDontBlastOnTheFinishedPanelAfterTheAchievementPanel()
    {
        Play.Fresh();
        Open(5);
        // The bomb ends the round at once: an explosion sound and a vibration, then the finished
        // panel after about 0.6 s.
        Play.Do("tap ExplodeBomb(Clone)");
        Assert.Equal("[sound] ExplosionSound\n[phone] vibrates\n", Play.Said());
        Play.Do("wait 0.6");
        Assert.True(Play.Shown("GameFinishedPanel"));
        // Each bomb adds one to achievement sum 5.
        Assert.Equal(1, GeneralSettings.AchiSum[5]);

        // The tenth bomb reaches the achievement: its panel first, then the finished panel.
        PlayerPrefs2.SetIntArray("AchievementsSum", new[] { 0, 0, 0, 0, 0, 9, 0, 0, 0, 0 });
        // Restart reloads the saved sums, so this bomb takes the count from 9 to 10.
        Play.Restart();
        Open(5);
        Play.Do("tap ExplodeBomb(Clone)", "wait 0.6");
        Assert.True(GeneralSettings.AchiUnlocked[5]);
        Assert.Equal(2000, GeneralSettings.TotalCoins);
        // The icon name counts from one, so achievement index 5 shows AchiJewel6.
        Assert.Equal("AchiJewel6", Play.Find("AchiIcon").GetComponent<Image>().sprite.name);
        Assert.True(Playing("AchiPanel", "AchiAnimation"));
        Assert.False(Play.Shown("GameFinishedPanel"));
        // The achievement panel's clip holds the finished panel back until it has played.
        Play.Do("wait 1.5");
        Assert.True(Play.Shown("GameFinishedPanel"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThrowScoresTheButtonOfTheRingsPlaceAndMissesWithAnother()
    {
        Play.Fresh();
        Open(6);
        // The single BoxCandy's parent name carries the ring's number after its first six
        // characters.
        int Ring() => int.Parse(GameObject.FindGameObjectsWithTag("BoxCandy").Single().transform.parent.name.Substring(6));
        // Picks a different place for rings 1 to 3: ring 3 gives 1, ring 1 gives 2.
        int other = Ring() % 3 + 1;
        Play.Do("tap buttonBounce" + other);
        Assert.Equal("0pts", Score);
        Assert.True(Playing("CandyObject(Clone)", "Miss" + other));
        // A missed throw still adds one to achievement sum 6.
        Assert.Equal(1, GeneralSettings.AchiSum[6]);
        Assert.Equal("[phone] vibrates\n[sound] ThrowSound\n", Play.Said());

        // Waits out the miss clip; the ring's place may change, so it is read again.
        Play.Do("wait 0.9");
        int ring = Ring();
        var jewel = Play.Find("CandyObject(Clone)");
        float time = Timer;
        Play.Do("tap buttonBounce" + ring, "wait 0.02");
        Assert.Equal("185pts", Score);
        // A hit adds time: 0.02 s after it the clock stands 0.46 s higher, checked to two
        // decimals.
        Assert.Equal(time + 0.46f, Timer, 2);
        Assert.True(Playing("CandyObject(Clone)", "Bounce" + ring));

        Play.Do("wait 0.9");
        // After the bounce clip the jewel is destroyed, and exactly one new box and one new jewel
        // are spawned.
        Assert.True(jewel == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("BoxCandy"));
        Assert.Single(GameObject.FindGameObjectsWithTag("BounceCandy"));
        Assert.EndsWith("[sound] ThrowSound\n[sound] CorrectSound\n", Play.Said());

        // While paused the buttons throw nothing.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "tap buttonBounce" + Ring());
        Assert.Equal(185, BounceTheCandyScript.currentScore);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The chests on the board, lightest first.</summary>
    static GameObject[] Chests() => GameObject.FindGameObjectsWithTag("WeighCandy")
        .OrderBy(c => int.Parse(c.GetComponent<WeighClickClass>().weighText.text.TrimEnd('g'))).ToArray();

    /// <summary>
    /// Taps by parent/name path, so chests that share a name are told apart by their parents.
    /// </summary>
    static void TapChest(GameObject chest) => Play.Do("tap " + chest.transform.parent.name + "/" + chest.name);

    [Fact]
    public void WeighTakesTheChestsFromTheLightest()
    {
        Play.Fresh();
        Open(7);
        var chests = Chests();
        Assert.Equal(3, chests.Length);
        // The middle chest first is out of order: no score, the WeighWrong clip, a sound and a
        // vibration.
        TapChest(chests[1]);
        Assert.Equal("0pts", Score);
        Assert.True(chests[1].GetComponent<Animation>().IsPlaying("WeighWrong"));
        Assert.Equal("[sound] WrongSound\n[phone] vibrates\n", Play.Said());

        foreach (var chest in chests) TapChest(chest);
        // Three chests taken in order pay 130 each.
        Assert.Equal("390pts", Score);
        Assert.Equal(3, GeneralSettings.AchiSum[7]);
        // Splitting on the sound gives one piece more than its occurrences, so 4 pieces mean 3
        // correct sounds.
        Assert.Equal(3, Play.Said().Split("[sound] CorrectSound").Length - 1);
        Play.Do("wait 0.5");
        Assert.All(chests, c => Assert.True(c == null));
        Assert.Equal(3, Chests().Length);

        // While paused, or once time is up, the chests take no taps.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel");
        TapChest(Chests()[0]);
        Assert.Equal(390, WeighTheCandyScript.currentScore);
        Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 25");
        Assert.True(Play.Shown("TimeUpPanel"));
        TapChest(Chests()[0]);
        Assert.Equal(390, WeighTheCandyScript.currentScore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WeighAddsAChestEverySecondLevelAndTwoSecondsEachLevel()
    {
        Play.Fresh();
        Open(7);
        var counts = new[] { Chests().Length }.ToList();
        for (int level = 2; level <= 6; level++)
        {
            foreach (var chest in Chests()) TapChest(chest);
            float time = Timer;
            Play.Do("wait 0.5");
            // Half a second after a board is cleared the clock shows 2 s more, less the 0.5 s
            // waited.
            Assert.Equal(time - 0.5f + 2, Timer, 2);
            counts.Add(Chests().Length);
        }
        // The first value is the opening board, then one per cleared level: a chest is added at
        // levels 3 and 5.
        Assert.Equal(new[] { 3, 3, 4, 4, 5, 5 }, counts);
        Assert.Empty(Host.Errors);
    }

    static bool IsJewel(GameObject go) => go.name.StartsWith("Candy_");

    static bool IsUp(GameObject go) => IsJewel(go) && go.GetComponent<SmashObjectClass>().isUp;

    [Fact]
    public void SmashScoresAJewelThatIsUpAndAddsASecondEveryThird()
    {
        Play.Fresh();
        Open(8);
        var missed = WaitFor(j => IsJewel(j) && !IsUp(j));
        Play.Do("tap " + missed.name);
        Assert.Equal("0pts", Score);
        // Substring(6) drops the six characters of "Candy_", so the rest names the hole's Miss
        // marker.
        Assert.True(Playing("Miss" + missed.name.Substring(6), "MissMark"));
        Assert.Contains("[sound] WrongSound\n[phone] vibrates\n", Play.Said());
        // Lets the miss mark finish before the scored taps.
        Play.Do("wait 1");

        var holes = new System.Collections.Generic.List<string>();
        for (int smashed = 1; smashed <= 3; smashed++)
        {
            var jewel = WaitFor(IsUp);
            holes.Add(jewel.name);
            float time = Timer;
            Play.Do("tap " + jewel.name, "wait 0.02");
            Assert.Equal(smashed * 70 + "pts", Score);
            Assert.True(Playing(jewel.name, "Smash"));
            // Each smash leaves the clock 0.04 s lower 0.02 s after the tap, and every third smash
            // also adds one second.
            Assert.Equal(time - 0.04f + (smashed == 3 ? 1 : 0), Timer, 2);
            Assert.Contains("[sound] CorrectSound\n", Play.Said());
            Play.Do("wait 0.3");
        }
        Assert.Equal(3, GeneralSettings.AchiSum[8]);

        // A jewel rising again in a hole where one was smashed is not up before its clip says so.
        var outNow = Host.ActiveObjects.Where(IsJewel).Select(j => j.name).ToList();
        // Waits for a jewel that appears in a hole used before, under a name that was not out when
        // outNow was read.
        var risen = WaitFor(j => holes.Contains(j.name) && !outNow.Contains(j.name));
        Play.Do("tap " + risen.name);
        // Still 3 × 70 = 210: tapped this early, the newly risen jewel misses.
        Assert.Equal("210pts", Score);
        Assert.True(Playing("Miss" + risen.name.Substring(6), "MissMark"));

        // While paused the jewels take no taps.
        var up = WaitFor(IsUp);
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "tap " + up.name);
        Assert.Equal(210, SmashTheCandyScript.currentScore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SmashRaisesOneThenTwoThenThreeJewelsAtATime()
    {
        Play.Fresh();
        Open(8);
        // The most jewels out at once while the count of jewels raised is at most 4, then 14, then more.
        var most = new int[3];
        // 1100 frames of 0.02 s is 22 s, past the 20 s round; the loop also stops once the
        // gameplay panel hides.
        for (int frame = 0; frame < 1100 && Play.Shown("GameplayPanel"); frame++)
        {
            // Levels 1 to 5, 6 to 15 and 16 on are the three stages whose peaks are compared.
            int level = SmashTheCandyScript.currentLevel, stage = level <= 5 ? 0 : level <= 15 ? 1 : 2;
            most[stage] = Math.Max(most[stage], Host.ActiveObjects.Count(IsJewel));
            Play.Do("wait 0.02");
        }
        Assert.True(Play.Shown("TimeUpPanel"));
        Assert.Equal(new[] { 1, 2, 3 }, most);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CountScoresTheButtonOfTheJewelsNumberAndRefusesAnother()
    {
        Play.Fresh();
        Open(9);
        Assert.Equal(Play.Find("LeftPos3").transform.position, Play.Find("ButtonsLeft").transform.position);
        Assert.Equal(Play.Find("RightPos3").transform.position, Play.Find("ButtonsRight").transform.position);
        int Jewels() => Host.FindAllActive("CandyForInstance(Clone)").Count();
        int count = Jewels();
        Assert.InRange(count, 5, 12);

        // A wrong button one above the count, except at 12 where it takes 11: 7 jewels give
        // Button8.
        string wrong = "Button" + (count == 12 ? 11 : count + 1);
        Play.Do("tap " + wrong);
        Assert.Equal("0pts", Score);
        Assert.True(Playing(wrong, "ButtonWrong"));
        Assert.Equal("[sound] WrongSound\n[phone] vibrates\n", Play.Said());

        // The right button pays 325 and plays the time-bonus clip; a new board then follows,
        // counted afresh below.
        Play.Do("tap Button" + count);
        Assert.Equal("325pts", Score);
        Assert.True(Playing("TimeAddImage", "TimeAdd"));
        Play.Do("tap Button" + Jewels());
        Assert.Equal("650pts", Score);
        Assert.Equal(2, GeneralSettings.AchiSum[9]);
        Assert.Equal(2, Play.Said().Split("[sound] CorrectSound").Length - 1);

        // While paused the buttons take no answer.
        Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "tap Button" + Jewels());
        Assert.Equal(650, CountTheCandieScript.currentScore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APauseWhileTheResumeCountdownPlaysHoldsTheClockUntilTheNextResume()
    {
        Play.Fresh();
        for (int game = 0; game < 10; game++)
        {
            Open(game);
            var menu = Play.Find("Canvas").GetComponent<CanvasMenuScript>();
            // Pauses, resumes, pauses again one second into the resume countdown, then opens the
            // pause panel; the clock must stay frozen.
            Play.Do("send GameController PauseTimer", "send Canvas ShowPausePanel", "send Canvas ShowGameplayPanel",
                "send GameController PauseTimer", "wait 1", "send GameController PauseTimer", "send Canvas ShowPausePanel");
            string paused = menu.TimerText.text;
            Play.Do("wait 3");
            // The game index rides in the tuple so a failure shows which game broke.
            Assert.Equal((game, false, paused), (game, Play.Shown("CountdownPanel"), menu.TimerText.text));
            Play.Do("send Canvas ShowGameplayPanel", "send GameController PauseTimer", "wait 2");
            Assert.NotEqual(paused, menu.TimerText.text);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachGameEndsOnTimeUpAndRestartsOnANewBoard()
    {
        Play.Fresh();
        // Each game's piece name prefix and the least and most pieces a new board may hold.
        foreach (var (game, piece, least, most) in new[] { (5, "ExplodeCandy(Clone)", 8, 8), (6, "BoxObject(Clone)", 1, 1),
                     (7, "SackObject(Clone)", 3, 3), (8, "Candy_", 1, 1), (9, "CandyForInstance(Clone)", 5, 12) })
        {
            Open(game);
            // With the 1.6 s countdown already waited, 20 s more runs the clock out.
            Play.Do("wait 20");
            Assert.True(Play.Shown("TimeUpPanel"));
            Assert.Contains("[sound] TimeUpSound", Play.Said());
            Play.Do("send Canvas ShowGameFinishedPanel", "wait 3",
                "send GameController RestartGame", "send Canvas ShowGameplayPanel", "wait 1.6");
            Assert.Equal("0pts", Score);
            Assert.InRange(Timer, 19.5f, 20);
            Assert.InRange(Host.ActiveObjects.Count(o => o.name.StartsWith(piece)), least, most);
        }
        Assert.Empty(Host.Errors);
    }
}
