/*
 * Runs a timed colour-matching round. Each level lays out candies on a fixed grid, using two
 * randomly chosen sprites from one jewel set, and when CheckCandyState finds every candy in the
 * same state the score rises and the next layout is built. Start builds the layouts and resets the
 * shared static state. StartTime picks the set, builds the current level and shows a countdown
 * whose coroutine sets timerOn. FixedUpdate drains the timer while timerOn is set, and at zero
 * turns the score into stars and coins and hands them to CanvasMenuScript. Unpausing, closing the
 * tutorial and bonus time all restart the clock through ShowCountdown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ColorTheCandyScript : MonoBehaviour {
    private GeneralSettings GeneralSettingsScript;
    public Sprite[] candyColors1, candyColors2, candyColors3, candyColors4, candyColors5, candyColors6, candyColors7;
    /// <summary>
    /// Score thresholds for one to five stars; FloorToInt on a whole number returns it unchanged.
    /// The six-star threshold comes from a shared constant.
    /// </summary>
    int star1Required = Mathf.FloorToInt(1500);
    int star2Required = Mathf.FloorToInt(3200);
    int star3Required = Mathf.FloorToInt(4900);
    int star4Required = Mathf.FloorToInt(6600);
    int star5Required = Mathf.FloorToInt(8300);
    int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    /// <summary>
    /// lastJewel starts at 0, outside the 1..7 range, so the first set choice in StartTime is
    /// unrestricted; after that the same set is never picked twice in a row.
    /// </summary>
    int lastJewel, randomJewel;
    /// <summary>
    /// Static, so the active sprite set is reachable without an instance; it stays null until
    /// StartTime assigns it, and InstantiateLevel reads it.
    /// </summary>
    public static Sprite[] candyColors;
    Sprite color1, color2;
    GameObject CandyHolder;
    public GameObject Candy;
    bool GameStarted = false;
    int firstTimeOnLevel;
    /// <summary>
    /// Position grids for the candy layouts, centred on the origin with cells 1.6 units apart.
    /// </summary>
    Vector2[] L1, L2, L3, L4, L5, L6, L7, L8, L9;
    /// <summary>
    /// Holds the eight layouts L1..L8 in order, so index n-1 is layout number n as computed in
    /// InstantiateLevel.
    /// </summary>
    List<Vector2[]> LevelMaps;
    int currentLevel;

    /// <summary>
    /// These statics outlive this object, which is why Start resets each of them.
    /// </summary>
    public static int round = 1;
    /// <summary>
    /// Seconds left; counted down in FixedUpdate only while timerOn is true.
    /// </summary>
    private float timerFloat = 20.0f;
    public static bool timerOn = false;

    /// <summary>
    /// Seconds added to the timer for each level built after the first.
    /// </summary>
    public float timeAdd = 1.0f;
    public static Vector2 numberOfColoredCandies;
    public static int currentScore = 0;
    public int totalCandies = 0;
    public static int coinsEarned = 0;
    private bool TokenUsed = false;

    public static int totalStarsWon = 0;

    int numberOfColor1, numberOfColor2;

    CanvasMenuScript CanvasMenuScript;
    private Coroutine countdown;

    /// <summary>
    /// Running total of granted time: 20 s plus level and bonus additions. Its floor is reported to
    /// GeneralSettings when time runs out; e.g. building levels 2, 3 and 4 adds 3 s, so 23 is
    /// reported.
    /// </summary>
    float achiTime = 20f;

    // Use this for initialization
    void Start () {
        Debug.Log("% " + star1Required + ", " + star2Required + ", " + star3Required + ", " + star4Required + ", " + star5Required + ", " + star6Required);
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_COLOR, GlobalConstants.TUTORIAL_COLOR);
        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();
        CanvasMenuScript.RemoveTaskObject();
        CandyHolder = GameObject.Find("CandyHolder");
        // A missing key defaults to 1, so the tutorial opens on load until SetNotFirstTime stores
        // 0.
        firstTimeOnLevel = PlayerPrefs.GetInt("ColorTheCandyFirst", 1);
        if (firstTimeOnLevel == 1)
        {
            CanvasMenuScript.ShowTutorial();
        }
        L1 = new Vector2[4];
        L2 = new Vector2[6];
        L3 = new Vector2[8];
        L4 = new Vector2[9];
        L5 = new Vector2[10];
        L6 = new Vector2[12];
        L7 = new Vector2[14];
        L8 = new Vector2[15];
        L9 = new Vector2[16];

        L1[0] = new Vector2(-0.8f, 0.8f);
        L1[1] = new Vector2(0.8f, 0.8f);
        L1[2] = new Vector2(-0.8f, -0.8f);
        L1[3] = new Vector2(0.8f, -0.8f);

        L2[0] = new Vector2(-1.6f, 0.8f);
        L2[1] = new Vector2(0f, 0.8f);
        L2[2] = new Vector2(1.6f, 0.8f);
        L2[3] = new Vector2(-1.6f, -0.8f);
        L2[4] = new Vector2(0f, -0.8f);
        L2[5] = new Vector2(1.6f, -0.8f);

        L3[0] = new Vector2(-2.4f, 0.8f);
        L3[1] = new Vector2(-0.8f, 0.8f);
        L3[2] = new Vector2(0.8f, 0.8f);
        L3[3] = new Vector2(2.4f, 0.8f);
        L3[4] = new Vector2(-2.4f, -0.8f);
        L3[5] = new Vector2(-0.8f, -0.8f);
        L3[6] = new Vector2(0.8f, -0.8f);
        L3[7] = new Vector2(2.4f, -0.8f);

        L4[0] = new Vector2(-1.6f, 1.6f);
        L4[1] = new Vector2(0f, 1.6f);
        L4[2] = new Vector2(1.6f, 1.6f);
        L4[3] = new Vector2(-1.6f, 0f);
        L4[4] = new Vector2(0f, 0f);
        L4[5] = new Vector2(1.6f, 0f);
        L4[6] = new Vector2(-1.6f, -1.6f);
        L4[7] = new Vector2(0f, -1.6f);
        L4[8] = new Vector2(1.6f, -1.6f);

        L5[0] = new Vector2(-3.2f, 0.8f);
        L5[1] = new Vector2(-1.6f, 0.8f);
        L5[2] = new Vector2(0f, 0.8f);
        L5[3] = new Vector2(1.6f, 0.8f);
        L5[4] = new Vector2(3.2f, 0.8f);
        L5[5] = new Vector2(-3.2f, -0.8f);
        L5[6] = new Vector2(-1.6f, -0.8f);
        L5[7] = new Vector2(0f, -0.8f);
        L5[8] = new Vector2(1.6f, -0.8f);
        L5[9] = new Vector2(3.2f, -0.8f);

        L6[0] = new Vector2(-2.4f, 1.6f);
        L6[1] = new Vector2(-0.8f, 1.6f);
        L6[2] = new Vector2(0.8f, 1.6f);
        L6[3] = new Vector2(2.4f, 1.6f);
        L6[4] = new Vector2(-2.4f, 0f);
        L6[5] = new Vector2(-0.8f, 0f);
        L6[6] = new Vector2(0.8f, 0f);
        L6[7] = new Vector2(2.4f, 0f);
        L6[8] = new Vector2(-2.4f, -1.6f);
        L6[9] = new Vector2(-0.8f, -1.6f);
        L6[10] = new Vector2(0.8f, -1.6f);
        L6[11] = new Vector2(2.4f, -1.6f);

        L7[0] = new Vector2(-4.8f, 0.8f);
        L7[1] = new Vector2(-3.2f, 0.8f);
        L7[2] = new Vector2(-1.6f, 0.8f);
        L7[3] = new Vector2(0f, 0.8f);
        L7[4] = new Vector2(1.6f, 0.8f);
        L7[5] = new Vector2(3.2f, 0.8f);
        L7[6] = new Vector2(4.8f, 0.8f);
        L7[7] = new Vector2(-4.8f, -0.8f);
        L7[8] = new Vector2(-3.2f, -0.8f);
        L7[9] = new Vector2(-1.6f, -0.8f);
        L7[10] = new Vector2(0f, -0.8f);
        L7[11] = new Vector2(1.6f, -0.8f);
        L7[12] = new Vector2(3.2f, -0.8f);
        L7[13] = new Vector2(4.8f, -0.8f);

        L8[0] = new Vector2(-3.2f, 1.6f);
        L8[1] = new Vector2(-1.6f, 1.6f);
        L8[2] = new Vector2(0f, 1.6f);
        L8[3] = new Vector2(1.6f, 1.6f);
        L8[4] = new Vector2(3.2f, 1.6f);
        L8[5] = new Vector2(-3.2f, 0f);
        L8[6] = new Vector2(-1.6f, 0f);
        L8[7] = new Vector2(0f, 0f);
        L8[8] = new Vector2(1.6f, 0f);
        L8[9] = new Vector2(3.2f, 0f);
        L8[10] = new Vector2(-3.2f, -1.6f);
        L8[11] = new Vector2(-1.6f, -1.6f);
        L8[12] = new Vector2(0f, -1.6f);
        L8[13] = new Vector2(1.6f, -1.6f);
        L8[14] = new Vector2(3.2f, -1.6f);

        L9[0] = new Vector2(-2.4f, 2.4f);
        L9[1] = new Vector2(-0.8f, 2.4f);
        L9[2] = new Vector2(0.8f, 2.4f);
        L9[3] = new Vector2(2.4f, 2.4f);
        L9[4] = new Vector2(-2.4f, 0.8f);
        L9[5] = new Vector2(-0.8f, 0.8f);
        L9[6] = new Vector2(0.8f, 0.8f);
        L9[7] = new Vector2(2.4f, 0.8f);
        L9[8] = new Vector2(-2.4f, -0.8f);
        L9[9] = new Vector2(-0.8f, -0.8f);
        L9[10] = new Vector2(0.8f, -0.8f);
        L9[11] = new Vector2(2.4f, -0.8f);
        L9[12] = new Vector2(-2.4f, -2.4f);
        L9[13] = new Vector2(-0.8f, -2.4f);
        L9[14] = new Vector2(0.8f, -2.4f);
        L9[15] = new Vector2(2.4f, -2.4f);

        LevelMaps = new List<Vector2[]>();
        LevelMaps.Add(L1);
        LevelMaps.Add(L2);
        LevelMaps.Add(L3);
        LevelMaps.Add(L4);
        LevelMaps.Add(L5);
        LevelMaps.Add(L6);
        LevelMaps.Add(L7);
        LevelMaps.Add(L8);

        // Reset all per-session values, including statics left over from an earlier scene.
        currentLevel = 1;
        round = 1;
        timerFloat = 20.0f;
        timerOn = false;
        totalCandies = 0;
        timeAdd = 1.0f;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        CanvasMenuScript.SetTimeText(timerFloat);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;
        TokenUsed = false;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer drains once per
    /// physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (timerOn)
        {
            if (timerFloat > 0.0f)
            {
                timerFloat -= Time.deltaTime;
                CanvasMenuScript.SetTimeText(timerFloat);
                // Timer text switches to colour state 1 during the last five seconds.
                if (timerFloat <= 5.0f && timerFloat >= 0.0f)
                {
                    CanvasMenuScript.SetTimeColor(1);
                }
                else
                {
                    CanvasMenuScript.SetTimeColor(0);
                }
            }
            else
            {
                // Clamp the display to zero and clear timerOn first so this branch runs once, then
                // compute stars and coins before copying the results to the canvas.
                CanvasMenuScript.SetTimeText(0.0f);
                timerOn = false;
                CalculateStars();
                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;
                GeneralSettingsScript.AddToAchiNumber(Mathf.FloorToInt(achiTime));

                // While an achievement animation is playing, the time-up panel waits for that
                // clip's length through Invoke, which calls TimeUp by name.
                if (!CanvasMenuScript.isAchiOn)
                {
                    CanvasMenuScript.ShowTimeUpPanel();
                }
                else
                {
                    Invoke("TimeUp", GameObject.Find("AchiPanel").GetComponent<Animation>().GetClip("AchiAnimation").length);
                }  
            }
        }
    }

    /// <summary>
    /// Target of the delayed Invoke in FixedUpdate; the method name must match that string.
    /// </summary>
    public void TimeUp()
    {
        CanvasMenuScript.ShowTimeUpPanel();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old candies still exist while StartTime
    /// builds the new level below.
    /// </summary>
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        CanvasMenuScript.SetTimeColor(0);
        // close old bricks
        GameObject[] candy = GameObject.FindGameObjectsWithTag("ColorCandy");
        for (int i = 0; i < candy.Count(); i++)
        {
            Destroy(candy.ElementAt(i));
        }
        currentLevel = 1;
        StartTime();
    }

    /// <summary>
    /// Acts as a toggle: it stops a running timer, cancels a countdown in progress, or otherwise
    /// resumes after the menu animation by showing the countdown again. It does nothing before a
    /// game has started.
    /// </summary>
    public void PauseTimer()
    {
        if (GameStarted)
        {
            if (timerOn)
            {
                Debug.Log("Timer On True");
                timerOn = false;
            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
                // countdown holds the coroutine started by ShowCountdown; stopping it keeps
                // timerOn false.
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
            }
            else
            {
                Debug.Log("Unpause Before Coroutine");
                StartCoroutine(Unpause());
            }
        }
    }

    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }

    /// <summary>
    /// Waits out the countdown animation, then closes it and starts the timer; this is the only
    /// place in this class that sets timerOn to true.
    /// </summary>
    IEnumerator CountdownIenum(float time, GameObject objectDisable)
    {
        yield return new WaitForSeconds(time);
        CanvasMenuScript.CloseCountdown();
        timerOn = true;
    }

    public void ShowCountdown()
    {
        CanvasMenuScript.ShowCountdown();
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
    }

    /// <summary>
    /// Starts a run from currentLevel, which RestartGame sets to 1. It clears stars and score,
    /// picks a jewel set, builds the level, resets both timers to 20 s and shows the countdown
    /// before play begins.
    /// </summary>
    public void StartTime()
    {
        totalStarsWon = 0;
        CanvasMenuScript.SetKeysText(totalStarsWon);
        // Integer Random.Range excludes its maximum, so this yields 1 to 7, one value for each
        // sprite array.
        randomJewel = Random.Range(1, 8);
        while (randomJewel == lastJewel)
        {
            randomJewel = Random.Range(1, 8);
        }
        lastJewel = randomJewel;

        switch (randomJewel)
        {
            case 1:
                candyColors = candyColors1;
                break;
            case 2:
                candyColors = candyColors2;
                break;
            case 3:
                candyColors = candyColors3;
                break;
            case 4:
                candyColors = candyColors4;
                break;
            case 5:
                candyColors = candyColors5;
                break;
            case 6:
                candyColors = candyColors6;
                break;
            case 7:
                candyColors = candyColors7;
                break;
        }

        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        CanvasMenuScript.SetScoreText(currentScore);
        CanvasMenuScript.HidePlayButton();
        InstantiateLevel(currentLevel);
        timerFloat = 20.0f;
        CanvasMenuScript.SetTimeText(timerFloat);
        achiTime = 20f;
        ShowCountdown();
    }

    /// <summary>
    /// Builds one level: it picks two distinct sprites, maps the level number to a layout, grants
    /// bonus time after the first level, splits the slots between the two colours and places each
    /// candy on its own slot.
    /// </summary>
    public void InstantiateLevel(int cl)
    {
        int con1 = 0, con2 = 1;
        // Two random colors
        con1 = Random.Range(0, candyColors.Count());
        con2 = Random.Range(0, candyColors.Count());
        while (con1 == con2)
        {
            con2 = Random.Range(0, candyColors.Count());
        }
        color1 = candyColors.ElementAt(con1);
        color2 = candyColors.ElementAt(con2);

        // These are static fields on CandyForCollorClass, so every candy in the level shares the
        // same two sprites.
        CandyForCollorClass.color1 = color1;
        CandyForCollorClass.color2 = color2;

        // Check amount of candies and level speed
        int currentLevelHere = (((cl - 1) % 8) + 1);
        if (cl <= 8)
        {
            round = 1;
        }
        else if (cl > 8)
        {
            round = 2;
        }

        if (cl > 1)
        {
            timerFloat = timerFloat + timeAdd;
            achiTime = achiTime + timeAdd;
            CanvasMenuScript.AnimateAddTime();
        }

        if (round == 2)
        {
            currentLevelHere = (((cl - 1) % 4) + 1) + 4;
        }

        // Slot count of the chosen layout; the two colour counts set below always add up to it.
        totalCandies = LevelMaps[currentLevelHere - 1].Count();
        
        switch (currentLevelHere)
        {
            // Each case draws the first colour's count with an inclusive upper bound, hence the +
            // 1, and the second colour takes the remaining slots. E.g. layout 3 has 8 slots, so
            // colour 1 gets 3-5 candies and colour 2 gets 5-3.
            case 1:
                // 4
                numberOfColor1 = Random.Range(1, 3 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 2:
                // 6
                numberOfColor1 = Random.Range(2, 4 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 3:
                // 8
                numberOfColor1 = Random.Range(3, 5 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 4:
                // 9
                numberOfColor1 = Random.Range(3, 6 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 5:
                // 10
                numberOfColor1 = Random.Range(4, 6 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 6:
                // 12
                numberOfColor1 = Random.Range(5, 7 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 7:
                // 14
                numberOfColor1 = Random.Range(6, 8 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
            case 8:
                // 15
                numberOfColor1 = Random.Range(7, 8 + 1);
                numberOfColor2 = totalCandies - numberOfColor1;
                break;
        }
        
        Vector2[] v = LevelMaps[currentLevelHere - 1];
        // INSTANTIATE CANDIES
        List<Vector2> list = v.ToList();

        for (int i = 0; i < numberOfColor1; i++)
        {
            int randomCandy = Random.Range(0, list.Count);
            GameObject instance = Instantiate(Candy, new Vector3(list.ElementAt(randomCandy).x, list.ElementAt(randomCandy).y, 0), Quaternion.identity);
            instance.transform.parent = CandyHolder.transform;
            // The argument picks which of the two shared sprites the candy starts with; the shine
            // follows the current jewel set.
            instance.GetComponent<CandyForCollorClass>().colorTheCandy(1);
            instance.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(randomJewel);
            list.RemoveAt(randomCandy);
        }

        for (int i = 0; i < numberOfColor2; i++)
        {
            int randomCandy = Random.Range(0, list.Count);
            GameObject instance = Instantiate(Candy, new Vector3(list.ElementAt(randomCandy).x, list.ElementAt(randomCandy).y, 0), Quaternion.identity);
            instance.transform.parent = CandyHolder.transform;
            instance.GetComponent<CandyForCollorClass>().colorTheCandy(2);
            instance.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(randomJewel);
            list.RemoveAt(randomCandy);
        }
    }


    /// <summary>
    /// Succeeds only when every ColorCandy object reports the same state. At least one candy must
    /// exist, because the first one is the reference.
    /// </summary>
    public void CheckCandyState()
    {
        bool success = true;
        GameObject[] Candies = GameObject.FindGameObjectsWithTag("ColorCandy");
        int candyState = Candies.ElementAt(0).GetComponent<CandyForCollorClass>().state;

        for (int i = 1; i < Candies.Count(); i++)
        {
            if (candyState != Candies.ElementAt(i).GetComponent<CandyForCollorClass>().state)
            {
                success = false;
            }
        }

        if (success)
        {
            // Points depend on the shared state: state 0 pays numberOfColor1 units and any other
            // state pays numberOfColor2, each multiplied inside AddScore.
            if (candyState == 0)
            {
                AddScore(numberOfColor1);
            }
            else
            {
                AddScore(numberOfColor2);
            }

            // Old candies are removed at the end of the frame while the next level is built at
            // once, so a tag search later in this frame would still find them.
            for (int i = 0; i < Candies.Count(); i++)
            {
                Destroy(Candies.ElementAt(i));
            }
            SoundManager.PlayCorrectClip();
            currentLevel++;
            InstantiateLevel(currentLevel);
        }
    }

    /// <summary>
    /// Thresholds are tested from highest to lowest, so the first match wins, and coins are 100 per
    /// star. E.g. 5000 points reaches star3Required (4900) but not 6600, giving 3 stars and 300
    /// coins.
    /// </summary>
    public void CalculateStars()
    {
        if (currentScore >= star6Required)
        {
            totalStarsWon = 6;
        }
        else if (currentScore >= star5Required)
        {
            totalStarsWon = 5;
        }
        else if (currentScore >= star4Required)
        {
            totalStarsWon = 4;
        }
        else if (currentScore >= star3Required)
        {
            totalStarsWon = 3;
        }
        else if (currentScore >= star2Required)
        {
            totalStarsWon = 2;
        }
        else if (currentScore >= star1Required)
        {
            totalStarsWon = 1;
        }
        else
        {
            totalStarsWon = 0;
        }
        coinsEarned = totalStarsWon * 100;
    }

    /// <summary>
    /// Adds addPoint times COLOR_CANDY_POINTS and recomputes the star count with the same ladder as
    /// CalculateStars, showing it live; coins are set only in CalculateStars.
    /// </summary>
    public void AddScore (int addPoint)
    {
        currentScore = currentScore + addPoint * GlobalConstants.COLOR_CANDY_POINTS;
        CanvasMenuScript.SetScoreText(currentScore);
        if (currentScore >= star6Required)
        {
            totalStarsWon = 6;
        }
        else if (currentScore >= star5Required)
        {
            totalStarsWon = 5;
        }
        else if (currentScore >= star4Required)
        {
            totalStarsWon = 4;
        }
        else if (currentScore >= star3Required)
        {
            totalStarsWon = 3;
        }
        else if (currentScore >= star2Required)
        {
            totalStarsWon = 2;
        }
        else if (currentScore >= star1Required)
        {
            totalStarsWon = 1;
        }
        else
        {
            totalStarsWon = 0;
        }
        CanvasMenuScript.SetKeysText(totalStarsWon);
    }

    /// <summary>
    /// Opens the help only when the canvas allows it or no game is running, and PauseTimer stops
    /// the clock first.
    /// </summary>
    public void ShowTutorial()
    {
        if (CanvasMenuScript.infoClickable || !GameStarted)
        {
            PauseTimer();
            CanvasMenuScript.ShowTutorial();
        }
    }

    /// <summary>
    /// During a game, closing resumes through the countdown, so the timer restarts only after the
    /// countdown finishes.
    /// </summary>
    public void CloseTutorial()
    {
        CanvasMenuScript.CloseTutorial();
        if (GameStarted)
        {
            ShowCountdown();
        }
    }

    /// <summary>
    /// Stores the flag that Start reads, so the tutorial no longer opens automatically.
    /// </summary>
    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt("ColorTheCandyFirst", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// With enough coins, adds 5 s to both the timer and achiTime, counts the use on the canvas and
    /// resumes through the countdown before charging the coins. Without enough coins nothing
    /// happens.
    /// </summary>
    public void UseToken()
    {
        if(GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME)
        {
            timerFloat = timerFloat + 5;
            CanvasMenuScript.BonusTimeUsed++;
            achiTime = achiTime + 5f;
            CanvasMenuScript.ShowGameplayPanel();
            ShowCountdown();
            GeneralSettingsScript.SubCoinsForBonusTime();
        }
    }
}
