/*
 * Runs a timed sorting round. StartTime picks a candy sprite set different from the last one,
 * InstantiateLevel puts one candy on each position, and a countdown coroutine then turns on the
 * timer and taps. Boxes read the front of InstantiatedCandies, and each correct sort ends in
 * InstantiateNewCandy, which scores, drops the front entry and spawns a fresh candy at the back.
 * FixedUpdate counts the timer down and, at zero, locks taps, fixes stars and coins and opens the
 * time-up panel. The static timerOn, clickable and CandyStyle are read and set directly by the box
 * and candy scripts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CollecTheCandyScript : MonoBehaviour
{
    private GeneralSettings GeneralSettingsScript;

    public GameObject Button1, Button2, Button3, Button4;
    public Sprite[] CandyStyle1, CandyStyle2, CandyStyle3;
    /// <summary>
    /// The sprite set of the current round, indexed by box number 0 to 3, so candy sprite and
    /// target box always match.
    /// </summary>
    public static Sprite[] CandyStyle;
    public Transform[] CandyPositions;
    public GameObject CandyForInstance;
    /// <summary>
    /// A queue of live candies: entry 0 is the one boxes compare against, and InstantiateNewCandy
    /// removes one entry for each one it adds.
    /// </summary>
    public System.Collections.ArrayList InstantiatedCandies;
    public GameObject TokenButton;

    private bool GameStarted;
    private int firstTimeOnLevel;
    /// <summary>
    /// currentLevel counts collected candies toward the next time bonus rather than naming a level.
    /// </summary>
    public static int currentLevel, round;
    private float timerFloat;
    public static bool timerOn;
    public static int coinsEarned;
    public float timeAdd;
    public  static int currentScore;
    private bool TokenUsed;
    public static int totalStarsWon;
    /// <summary>
    /// Gate for box taps, cleared during countdowns, pauses, box animations and after time runs
    /// out.
    /// </summary>
    public static bool clickable;
    private int randomStyle, lastStyle;

    /// <summary>
    /// Score thresholds for one to six stars, tested from the highest down in AddScore and
    /// CalculateStars.
    /// </summary>
    private int star1Required = Mathf.FloorToInt(2500);
    private int star2Required = Mathf.FloorToInt(4000);
    private int star3Required = Mathf.FloorToInt(5500);
    private int star4Required = Mathf.FloorToInt(7000);
    private int star5Required = Mathf.FloorToInt(8500);
    private int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    private CanvasMenuScript CanvasMenuScript;
    private Coroutine countdown;

    private string PPname = "CollectTheCandyFirst";


    // Start is called before the first frame update
    void Start()
    {
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_COLLECT, GlobalConstants.TUTORIAL_COLLECT);

        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();
        CanvasMenuScript.RemoveTaskObject();
        // The key is absent on a first visit, so the default 1 opens the tutorial until
        // SetNotFirstTime stores 0.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);
        if (firstTimeOnLevel == 1)
            CanvasMenuScript.ShowTutorial();
        currentLevel = 1;
        round = 1;
        timerFloat = 20.0f;
        timerOn = false;
        timeAdd = 2.0f;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        CanvasMenuScript.SetTimeText(timerFloat);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;
        TokenUsed = false;
        clickable = false;
        // The list is created here, so InstantiateLevel must not run before Start.
        InstantiatedCandies = new System.Collections.ArrayList();
    }

    void FixedUpdate()
    {
        //start timer
        if (timerOn == true)
        {
            if(timerFloat > 0)
            {
                // Inside FixedUpdate Unity returns the fixed step for Time.deltaTime, so the timer
                // drops by that step each physics tick.
                timerFloat -= Time.deltaTime;
                CanvasMenuScript.SetTimeText(timerFloat);
                // In the last five seconds the time display switches to color 1, otherwise it
                // stays at 0.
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
                CanvasMenuScript.SetTimeText(0);
                // Taps and timer are shut off first so no tap can score after the final stars and
                // coins are set.
                clickable = false;
                timerOn = false;
                //open time up panel
                CalculateStars();
                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;
                // If an achievement panel is open, the time-up panel waits; the else branch below
                // opens it later.
                if (!CanvasMenuScript.isAchiOn)
                {
                    Debug.Log("achi not on");
                    CanvasMenuScript.ShowTimeUpPanel();
                }
            }
        }else if (CanvasMenuScript.achiShown && !CanvasMenuScript.isAchiOn)
        {
            Debug.Log("trebalo bi da udje ovde...");
            CanvasMenuScript.achiShown = false;
            CanvasMenuScript.ShowTimeUpPanel();
        }
    }

    public void StartTime()
    {
        // The integer overload returns 1 to 3; lastStyle starts at 0, so the first pick is never
        // rejected and later picks always differ from the previous round.
        randomStyle = Random.Range(1, 4);
        while (randomStyle == lastStyle)
        {
            randomStyle = Random.Range(1, 4);
        }
        lastStyle = randomStyle;
        switch (randomStyle)
        {
            case 1:
                CandyStyle = CandyStyle1;
                break;
            case 2:
                CandyStyle = CandyStyle2;
                break;
            case 3:
                CandyStyle = CandyStyle3;
                break;
        }
        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        CanvasMenuScript.HidePlayButton();
        // Candies must exist before the countdown ends, since the countdown turns taps on.
        InstantiateLevel();
        totalStarsWon = 0;
        CanvasMenuScript.SetKeysText(totalStarsWon);
        CanvasMenuScript.SetScoreText(currentScore);
        timerFloat = 20.0f;
        CanvasMenuScript.SetTimeText(timerFloat);
        ShowCountdown();
    }

    /// <summary>
    /// Acts as a toggle. A running timer is stopped; a countdown in progress is cancelled so the
    /// timer stays off; otherwise the game is resumed after the menu animation via a fresh
    /// countdown.
    /// </summary>
    public void PauseTimer()
    {
        if (GameStarted == true)
        {
            if (timerOn == true)
            {
                timerOn = false;
                clickable = false;
            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
                // countdown holds the handle saved by ShowCountdown; stopping it keeps
                // CountdownIenum from turning the timer back on.
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
            }
            else
                StartCoroutine(Unpause());
        }
    }

    public void UseToken()
    {
        // Adds five seconds only when enough coins are held, resumes through a countdown, then
        // takes the coins.
        if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME)
        {
            timerFloat += 5.0f;
            CanvasMenuScript.BonusTimeUsed++;
            CanvasMenuScript.ShowGameplayPanel();
            ShowCountdown();
            GeneralSettingsScript.SubCoinsForBonusTime();

        }
    }


    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        CanvasMenuScript.SetTimeColor(0);
        currentLevel = 1;
        // Every candy is found by tag and destroyed before StartTime builds a fresh row and resets
        // score and timer.
        GameObject[] candies = GameObject.FindGameObjectsWithTag("CollectCandy");
        for (int i = 0; i < candies.Count(); i++)
        {
            Destroy(candies.ElementAt(i));
        }
        StartTime();
    }

    public void InstantiateLevel()
    {
        GameObject[] candies = GameObject.FindGameObjectsWithTag("CollectCandy");
        if (candies.Count() > 0)
        {
            for (int i = 0; i < candies.Count(); i++)
            {
                Destroy(candies.ElementAt(i));
            }
        }

        Button1.SetActive(true);
        Button2.SetActive(true);
        Button3.SetActive(true);
        Button4.SetActive(true);

        InstantiatedCandies.Clear();

        // Candy i goes to CandyPositions[3 - i], so the list's front candy (i = 0) sits at slot 3
        // and later candies fill toward slot 0, where InstantiateNewCandy adds new ones.
        for (int i = 0; i < CandyPositions.Count(); i++)
        {
            GameObject instance = Instantiate(CandyForInstance, CandyPositions[3 - i].position, CandyForInstance.transform.rotation);
            instance.name = "candy " + i;

            // The box index 0 to 3 picks both the sprite and the answer, keeping them in step.
            int randomBox = Random.Range(0, 4);
            Debug.Log("box = " + randomBox);
            instance.GetComponent<SpriteRenderer>().sprite = CandyStyle[randomBox];
            instance.GetComponent<CollectCandyClass>().GoesInBox = randomBox;
            InstantiatedCandies.Add(instance);
        }
        // Taps are enabled here, but ShowCountdown, called right after in StartTime, clears them
        // again until the countdown ends.
        clickable = true;
    }

    public void InstantiateNewCandy()
    {
        // The check comes before the increment: from 1, calls one to nine raise it to 10, the
        // tenth call resets and adds timeAdd, then it climbs again, so bonus time comes on the
        // 10th, 19th, 28th candy and so on.
        if(currentLevel == 10)
        {
            currentLevel = 1;
            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
        }

        AddScore();

        // Drops the front entry, which is the candy just sorted, so the next candy becomes the one
        // boxes test.
        InstantiatedCandies.RemoveAt(0);

        GameObject instance = Instantiate(CandyForInstance, CandyPositions[0].position, CandyForInstance.transform.rotation);
        instance.name = "new candy";
        int randomBox = Random.Range(0, 4);
        Debug.Log("box = " + randomBox);
        instance.GetComponent<SpriteRenderer>().sprite = CandyStyle[randomBox];
        instance.GetComponent<CollectCandyClass>().GoesInBox = randomBox;
        InstantiatedCandies.Add(instance);
        currentLevel++;
    }

    public void ShowTutorial()
    {
        // The tutorial opens mid-game only when the canvas allows it, and the game is paused first
        // so time does not run behind it.
        if (CanvasMenuScript.infoClickable == true || GameStarted == false)
        {
            PauseTimer();
            CanvasMenuScript.ShowTutorial();
        }
    }

    public void CloseTutorial()
    {
        CanvasMenuScript.CloseTutorial();
        // Before the first round nothing resumes; during a game the countdown restarts the timer.
        if (GameStarted)
            ShowCountdown();
    }

    /// <summary>
    /// Adds one candy's points and refreshes the live star count, so the display tracks the
    /// thresholds during play.
    /// </summary>
    public void AddScore()
    {
        currentScore += GlobalConstants.COLLECT_CANDY_POINTS;
        CanvasMenuScript.SetScoreText(currentScore);
        if (currentScore >= star6Required)
        {
            totalStarsWon = 6;
        }
        else
        {
            if (currentScore >= star5Required)
            {
                totalStarsWon = 5;
            }
            else
            {
                if (currentScore >= star4Required)
                {
                    totalStarsWon = 4;
                }
                else
                {
                    if (currentScore >= star3Required)
                    {
                        totalStarsWon = 3;
                    }
                    else
                    {
                        if (currentScore >= star2Required)
                        {
                            totalStarsWon = 2;
                        }
                        else
                        {
                            if (currentScore >= star1Required)
                            {
                                totalStarsWon = 1;
                            }
                            else
                            {
                                totalStarsWon = 0;
                            }
                        }
                    }
                }
            }
        }

        CanvasMenuScript.SetKeysText(totalStarsWon);
    }

    /// <summary>
    /// Same thresholds as AddScore, then 100 coins per star: for example 4000 points reaches
    /// star2Required, giving 2 stars and 200 coins.
    /// </summary>
    public void CalculateStars()
    {
        if (currentScore >= star6Required)
        {
            totalStarsWon = 6;
        }
        else
        {
            if (currentScore >= star5Required)
            {
                totalStarsWon = 5;
            }
            else
            {
                if (currentScore >= star4Required)
                {
                    totalStarsWon = 4;
                }
                else
                {
                    if (currentScore >= star3Required)
                    {
                        totalStarsWon = 3;
                    }
                    else
                    {
                        if (currentScore >= star2Required)
                        {
                            totalStarsWon = 2;
                        }
                        else
                        {
                            if (currentScore >= star1Required)
                            {
                                totalStarsWon = 1;
                            }
                            else
                            {
                                totalStarsWon = 0;
                            }
                        }
                    }
                }
            }
        }
        Debug.Log("total score = " + currentScore + ", one star = " + star1Required);
        coinsEarned = totalStarsWon * 100;
    }

    /// <summary>
    /// Taps stay locked for the whole countdown; the handle is kept so PauseTimer can cancel it.
    /// </summary>
    public void ShowCountdown()
    {
        clickable = false;
        CanvasMenuScript.ShowCountdown();
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
    }

    /// <summary>
    /// Waits the countdown animation length, then closes the panel and starts timer and taps
    /// together.
    /// </summary>
    IEnumerator CountdownIenum(float time, GameObject objectDisable)
    {
        yield return new WaitForSeconds(time);
        CanvasMenuScript.CloseCountdown();
        timerOn = true;
        clickable = true;
    }

    /// <summary>
    /// Waits for the menu close animation so the countdown does not start behind the menu.
    /// </summary>
    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }

    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt(PPname, firstTimeOnLevel);
        PlayerPrefs.Save();
    }
}
