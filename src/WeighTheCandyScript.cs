/*
 * Runs the weigh-the-candy round. It spawns sacks with distinct random weights, counts a timer
 * down while the round is playing and turns the final score into stars and coins. It shares static
 * state with WeighClickClass: clickable gates taps, inOrderToClick holds the next sack to tap, and
 * totalSacks and currentLevel are advanced by the sack that finishes a level. A round starts with
 * StartTime, which builds the level and plays a countdown. Only when the countdown ends do timerOn
 * and clickable turn true, and FixedUpdate then runs the clock until it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeighTheCandyScript : MonoBehaviour {
    private GeneralSettings GeneralSettingsScript;
    public Animator Zmaj;
    private int FlyStateHash;
    public Transform[] sackPositions;
    public GameObject SackObject;
    private bool GameStarted = false;
    private int firstTimeOnLevel;

    public static int currentLevel;
    public static int round;
    private float timerFloat;
    public static bool timerOn;
    private float timeAdd;
    private float timeRemove;
    public static int currentScore;
    private bool TokenUsed;
    public static int totalSacks;
    public static int totalStarsWon;
    public static int coinsEarned;

    //POP Class
    public static bool clickable;
    public ArrayList sacksList;
    private ArrayList weightsList;
    private ArrayList kilogramIndex;
    public static int inOrderToClick;

    //Star Calculator
    private int star1Required = Mathf.FloorToInt(4500);
    private int star2Required = Mathf.FloorToInt(5600);
    private int star3Required = Mathf.FloorToInt(6700);
    /// <summary>
    /// Subtracting 0.005 before flooring makes this threshold 7799 rather than 7800.
    /// </summary>
    private int star4Required = Mathf.FloorToInt(7800 - 0.005f);
    private int star5Required = Mathf.FloorToInt(8900);
    private int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    //Task Panel
    private CanvasMenuScript CanvasMenuScript;
    /// <summary>
    /// Holds the running countdown coroutine so that PauseTimer can stop it before it switches the
    /// timer on.
    /// </summary>
    private Coroutine countdown;

    //Tutorial
    private string PPname = "WeighTheCandyFirst";

    // Use this for initialization
    void Start () {
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_WEIGH, GlobalConstants.TUTORIAL_WEIGH);
        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();
        CanvasMenuScript.RemoveTaskObject();

        FlyStateHash = Animator.StringToHash("Base Layer.Zmaj1Fly");
        Zmaj.Play(FlyStateHash, -1, 0);

        // PlayerPrefs returns the default 1 until SetNotFirstTime stores 0, so the tutorial opens
        // automatically only until then.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);
        if (firstTimeOnLevel == 1)
        {
            CanvasMenuScript.ShowTutorial();
        }

        sacksList = new ArrayList();
        weightsList = new ArrayList();
        kilogramIndex = new ArrayList();

        currentLevel = 1;
        round = 1;

        timerFloat = 20;
        timerOn = false;
        timeAdd = 2;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        CanvasMenuScript.SetTimeText(timerFloat);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;

        GameStarted = false;
        TokenUsed = false;

        // A new game always begins with three sacks and expects the sack with inOrder 0 first.
        totalSacks = 3;
        inOrderToClick = 0;

        clickable = false;
    }

    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt(PPname, 0);
        PlayerPrefs.Save();
    }

    void FixedUpdate()
    {
        if (timerOn)
        {
            // Time.deltaTime read inside FixedUpdate gives the fixed step, so the clock drops by
            // that step on every physics tick.
            if (timerFloat > 0)
            {
                timerFloat -= Time.deltaTime;
                CanvasMenuScript.SetTimeText(timerFloat);
                // In the last five seconds the time text switches to colour index 1. At any other
                // time it uses index 0.
                if (timerFloat <= 5 && timerFloat >= 0)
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
                // The clock has run out. Taps stop, the final stars and coins are worked out, and
                // the results are handed to the menu for the time-up panel.
                CanvasMenuScript.SetTimeText(0);
                clickable = false;
                timerOn = false;
                CalculateStars();

                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;

                // If an achievement popup is showing, the panel is held back. The else branch
                // below then opens it once the popup has been shown and has closed.
                if (!CanvasMenuScript.isAchiOn)
                {
                    CanvasMenuScript.ShowTimeUpPanel();
                }
            }
        } else
        {
            if (CanvasMenuScript.achiShown && !CanvasMenuScript.isAchiOn)
            {
                CanvasMenuScript.achiShown = false;
                CanvasMenuScript.ShowTimeUpPanel();
            }
        }
    }

    //When Start Game is clicked
    public void StartTime()
    {
        GameObject.Find("Zmaj1Holder").GetComponent<Animation>().Play("ZmajFlyIn");

        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        totalStarsWon = 0;
        CanvasMenuScript.SetKeysText(totalStarsWon);
        CanvasMenuScript.HidePlayButton();

        InstantiateLevel();

        CanvasMenuScript.SetScoreText(currentScore);
        // The clock is set to 20 after InstantiateLevel, so a new game always starts at 20
        // seconds, whatever the level builder added.
        timerFloat = 20;
        CanvasMenuScript.SetTimeText(timerFloat);
        ShowCountdown();
    }

    public void UseToken() {
        // Nothing happens unless the player has enough coins. Otherwise it adds 5 seconds to
        // whatever is left, for example -0.01 becomes 4.99, and resumes through the countdown
        // before the coins are taken.
        if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME)
        {
            timerFloat += 5;
            CanvasMenuScript.BonusTimeUsed += 1;
            CanvasMenuScript.ShowGameplayPanel();
            ShowCountdown();
            GeneralSettingsScript.SubCoinsForBonusTime();
        }
    }

    //When restart clicked at end game
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        totalSacks = 3;
        CanvasMenuScript.SetTimeColor(0);
        currentLevel = 1;
        // Candy objects from other modes, found by their tags, are removed before the new game
        // starts.
        GameObject[] _bouncyClass = GameObject.FindGameObjectsWithTag("BounceCandy");
        for (int i = 0; i < _bouncyClass.Count(); i++)
        {
            Destroy(_bouncyClass.ElementAt(i));
        }
        GameObject[] _boxClass = GameObject.FindGameObjectsWithTag("BoxCandy");
        for (int i = 0; i < _boxClass.Count(); i++)
        {
            Destroy(_boxClass.ElementAt(i));
        }

        // currentLevel is already back at 1, so InstantiateLevel adds no bonus time.
        StartTime();
    }

    //Instantiate each new level
    public void InstantiateLevel()
    {
        
        // Sacks left from the previous level are removed, and the tap order starts again at 0.
        GameObject[] sacks = GameObject.FindGameObjectsWithTag("WeighCandy");
        if(sacks.Count() > 0)
        {
            for (int i = 0; i < sacks.Count(); i++)
            {
                Destroy(sacks.ElementAt(i));
            }
        }

        inOrderToClick = 0;

        // Every level after the first adds timeAdd (2 seconds) to the clock.
        if (currentLevel > 1)
        {
            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
        }

        weightsList.Clear();

        int weight = 0;

        // Each weight is a multiple of 100 from 100 to 2000. A value is redrawn until it is not
        // already in the list, so all weights in a level differ.
        for(int i = 0; i < totalSacks; i++)
        {
            weight = Random.Range(1, 21) * 100;
            while(weightsList.Contains(weight))
            {
                weight = Random.Range(1, 21) * 100;
            }
            weightsList.Add(weight);
        }

        // Sorting in ascending order makes each weight's index equal to its rank, where 0 is the
        // lightest.
        weightsList.Sort();

        List<Transform> sackPositionList = sackPositions.ToList();

        int posNum = 0;
        // Sacks are placed from the heaviest end of the list down. Removing the last element each
        // time keeps the lower indices unchanged.
        int weighIndex = weightsList.Count - 1;
        
        while (weightsList.Count > 0)
        {
            // Each sack takes a random free position, and that position is removed from the list.
            // A level therefore needs at least totalSacks positions.
            posNum = Random.Range(0, sackPositionList.Count);
            GameObject o = Instantiate(SackObject, sackPositionList.ElementAt(posNum).transform.position, Quaternion.identity);
            o.transform.SetParent(sackPositionList.ElementAt(posNum));
            sackPositionList.RemoveAt(posNum);

            o.GetComponent<WeighClickClass>().weighText.text = (weightsList[weighIndex].ToString() + "g");
            o.GetComponent<WeighClickClass>().weighTextShadow.text = (weightsList[weighIndex].ToString() + "g");
            // The list is sorted and has no duplicates, so IndexOf returns weighIndex. For weights
            // [300, 800, 1500], the sacks get inOrder 2, 1 and 0 for 1500, 800 and 300.
            o.GetComponent<WeighClickClass>().inOrder = weightsList.IndexOf(weightsList[weighIndex]);
            weightsList.RemoveAt(weighIndex);
            weighIndex--;
        }

        // When a level is rebuilt in the middle of a round, the sacks can be tapped at once. At
        // the start of a game, the countdown enables them instead.
        if (timerOn)
        {
            clickable = true;
        }
    }

    public void ShowTutorial()
    {
        if(CanvasMenuScript.infoClickable || !GameStarted)
        {
            clickable = false;
            PauseTimer();
            CanvasMenuScript.ShowTutorial();
        }
    }

    public void PauseTimer()
    {
        // Acts as a toggle: it stops a running timer or a countdown still playing, otherwise it
        // restarts the countdown after the menu animation.
        if (GameStarted)
        {
            if (timerOn)
            {
                timerOn = false;
                clickable = false;
            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
                // Stopping the coroutine keeps it from later setting timerOn and clickable while
                // the game is paused.
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
            }
            else
            {
                // Unpause waits for the menu's open animation to finish, then runs the countdown
                // again.
                StartCoroutine(Unpause());
            }
        }
    }

    public void CloseTutorial()
    {
        CanvasMenuScript.CloseTutorial();
        clickable = true;
        if (GameStarted)
        {
            // ShowCountdown turns clickable off again until the countdown ends, so taps can only
            // resume once it has finished.
            ShowCountdown();
        }
    }

    public void AddScore()
    {
        currentScore += GlobalConstants.WEIGH_CANDY_POINTS;
        CanvasMenuScript.SetScoreText(currentScore);

        // The star count is updated after every point so the keys text stays live. The thresholds
        // are checked from highest to lowest, and the first one reached wins.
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

        // Each star is worth 100 coins. For example, 5 stars give 500.
        coinsEarned = totalStarsWon * 100;
    }

    public void ShowCountdown()
    {
        clickable = false;
        CanvasMenuScript.ShowCountdown();

        // The countdown panel stays up for the menu's countdown animation length before the timer
        // starts.
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
    }

    IEnumerator CountdownIenum(float time, GameObject objectDisable)
    {
        // When the wait ends, the countdown panel closes and only then do the clock and the taps
        // start.
        yield return new WaitForSeconds(time);

        CanvasMenuScript.CloseCountdown();
        timerOn = true;
        clickable = true;
    }

    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }
}
