/*
 * Runs one timed round of a candy-matching minigame: it counts a clock down, scores matches, turns
 * the score into stars and coins, and reports them to the canvas menu when time runs out. Start
 * resets the state, and StartTime or RestartGame begins a round. ShowCountdown then plays an
 * animation before the clock and clicks are enabled. The static fields such as clickable, mode and
 * totalCandies are the state shared with other scripts, and PauseTimer, UseToken and the tutorial
 * methods stop and restart the clock through the same countdown path.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MatchTheCandyScript : MonoBehaviour
{
    GeneralSettings GeneralSettingsScript;
    bool GameStarted;
    /// <summary>
    /// Score thresholds for one to five stars, 1300 points apart; the six-star threshold comes from
    /// a shared constant.
    /// </summary>
    int star1Required = Mathf.FloorToInt(3500);
    int star2Required = Mathf.FloorToInt(4800);
    int star3Required = Mathf.FloorToInt(6100);
    int star4Required = Mathf.FloorToInt(7400);
    int star5Required = Mathf.FloorToInt(8700);
    int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);
    /// <summary>
    /// Stays 1 until SetNotFirstTime stores 0 under PPname.
    /// </summary>
    int firstTimeOnLevel = 1;
    string PPname = "MatchTheCandyFirst";
    
    public static int currentLevel;
    public static int round;
    private float timerFloat;
    public static bool timerOn;
    private float timeAdd;

    public static int currentScore;
    bool TokenUsed;
    public static int totalStarsWon;
    public static bool clickable;
    public static int totalCandies;
    public static int mode;

    public static int coinsEarned;
    public static bool CheckableForEnd;

    CanvasMenuScript CanvasMenuScript;
    /// <summary>
    /// Handle to the running countdown, kept so PauseTimer can stop it partway through.
    /// </summary>
    private Coroutine countdown;

    private void Start()
    {
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_MATCH, GlobalConstants.TUTORIAL_MATCH);
        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();

        CanvasMenuScript.RemoveTaskObject();
        // A missing key reads as 1, so the tutorial opens on the first visit.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);
        if (firstTimeOnLevel == 1)
        {
            CanvasMenuScript.ShowTutorial();
        }

            currentLevel = 1;
        round = 1;
        timerFloat = 20;
        timerOn = false;
        timeAdd = 2.5f;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        CanvasMenuScript.SetTimeText(timerFloat);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;
        TokenUsed = false;
        CheckableForEnd = false;
        clickable = false;

    }

    /// <summary>
    /// While the clock runs it loses the frame's time step and turns to the warning color in its
    /// last five seconds; once it reaches zero it stops once, because timerOn goes false, and hands
    /// the result to the menu.
    /// </summary>
    private void FixedUpdate()
    {
        if (timerOn == true)
        {
            if (timerFloat > 0)
            {
                timerFloat -= Time.deltaTime;
                CanvasMenuScript.SetTimeText(timerFloat);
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
                CanvasMenuScript.SetTimeText(0f);
                timerOn = false;
                clickable = false;

                // Stars and coins must be computed before they are copied to the menu fields
                // below.
                CalculateStars();

                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;
                // If an achievement is on screen, the time-up panel waits for the else branch
                // below, which shows it once the achievement has been shown and closed.
                if (!CanvasMenuScript.isAchiOn)
                {
                    Debug.Log("achi not on");
                    CanvasMenuScript.ShowTimeUpPanel();
                }
            }
        }
        else
        {
            if(CanvasMenuScript.achiShown == true && CanvasMenuScript.isAchiOn == false)
            {
                Debug.Log("trebalo bi da udje ovde...");
                CanvasMenuScript.achiShown = false;
                CanvasMenuScript.ShowTimeUpPanel();
            }
        }
    }
   
    /// <summary>
    /// Resets the score and stars, builds the first layout and sets 20 seconds, but the clock only
    /// starts after the countdown.
    /// </summary>
    public void StartTime()
    {
        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        totalStarsWon = 0;
        CanvasMenuScript.SetKeysText(totalStarsWon);
        CanvasMenuScript.HidePlayButton();

        InstantiateLevel();
        CanvasMenuScript.SetScoreText(0);
        timerFloat = 20f;
        CanvasMenuScript.SetTimeText(timerFloat);
        ShowCountdown();
    }
    /// <summary>
    /// Acts as a toggle: a running clock is stopped, a countdown in progress is cancelled, and
    /// otherwise play resumes after the menu animation and a fresh countdown.
    /// </summary>
    public void PauseTimer()
    {
        if (GameStarted)
        {
            if (timerOn == true)
            {
                timerOn = false;
                clickable = false;
            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
                clickable = false;
            }
            else
            {
                StartCoroutine(Unpause());
            }
        }
    }
    /// <summary>
    /// Buys five extra seconds only when the player has enough coins; the countdown restarts the
    /// clock, and the coins are deducted last.
    /// </summary>
    public void UseToken()
    {
        if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME)
        {
            timerFloat += 5;
            CanvasMenuScript.BonusTimeUsed++;

            CanvasMenuScript.ShowGameplayPanel();
            ShowCountdown();

            GeneralSettingsScript.SubCoinsForBonusTime();
        }
    }

    /// <summary>
    /// Clears every tagged candy and hole from the previous round before StartTime builds a new
    /// layout at level 1.
    /// </summary>
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        CanvasMenuScript.SetTimeColor(0);
        currentLevel = 1;
        GameObject[] allCandies = GameObject.FindGameObjectsWithTag("MatchCandy");
        int candiesCount = allCandies.Count();
        for (int i = 0; i < candiesCount; i++)
        {
            Destroy(allCandies.ElementAt(i));
        }
        GameObject[] allHoles = GameObject.FindGameObjectsWithTag("CandyHole");
        int holesCount = allHoles.Count();
        for (int i = 0; i < holesCount; i++)
        {
            Destroy(allHoles.ElementAt(i));
        }
        StartTime();

    }
    /// <summary>
    /// Levels 1 to 3 use mode 1 with 3 candies, 4 to 6 use mode 2 with 4, and 7 and above use mode
    /// 3 with 5. Every level after the first adds timeAdd, e.g. 2.5 s, to the clock.
    /// </summary>
    public void InstantiateLevel()
    {
        if (currentLevel <= 3)
        {
            mode = 1;
            totalCandies = 3;
        }
        else if (currentLevel > 3 && currentLevel <= 6)
        {
            mode = 2;
            totalCandies = 4;
        }
        else if (currentLevel > 6)
        {
            mode = 3;
            totalCandies = 5;
        }
        if (currentLevel > 1)
        {
            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
        }
        gameObject.GetComponent<PositionAndInstantiate>().InstantiateCandiesAndHoles(mode);
        clickable = true;
    }

    /// <summary>
    /// Opens the tutorial only when the menu allows it or before a round has begun, and pauses the
    /// clock first.
    /// </summary>
    public void ShowTutorial()
    {
        if (CanvasMenuScript.infoClickable || !GameStarted)
        {
            PauseTimer();
            CanvasMenuScript.ShowTutorial();
        }
    } 
     public void CloseTutorial()
    {
        CanvasMenuScript.CloseTutorial();
        // Closing the tutorial during a round resumes play through the countdown rather than
        // directly.
        if (GameStarted)
        {
            ShowCountdown();
        }
    }
    /// <summary>
    /// Keeps the star count live while playing. The score goes up by a fixed amount per match, and
    /// the highest threshold reached sets the stars; e.g. 5000 points is past 4800 but short of
    /// 6100, so 2 stars.
    /// </summary>
    public void AddScore()
    {
        currentScore += GlobalConstants.MATCH_CANDY_POINTS;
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
    /// Applies the same threshold ladder as AddScore, then pays 100 coins per star, e.g. 3 stars
    /// give 300 coins.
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
        Debug.Log("total score = " + currentScore + ", one star = " + star1Required);
        coinsEarned = totalStarsWon * 100;
    }
    public void ShowCountdown()
    {
        CanvasMenuScript.ShowCountdown();
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
    }
    IEnumerator CountdownIenum(float time, GameObject objectDisable)
    {
        yield return new WaitForSeconds(time);
        CanvasMenuScript.CloseCountdown();
        // The clock stays stopped until the countdown animation has finished, so time spent on the
        // countdown is never counted; drags stopped by a pause or time up come back with it.
        timerOn = true;
        clickable = true;

    }
    /// <summary>
    /// Waits for the menu's closing animation so the countdown does not start while the menu is
    /// still moving.
    /// </summary>
    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }
    /// <summary>
    /// Saves the flag at once, so later visits skip the tutorial in Start.
    /// </summary>
    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt(PPname, 0);
        PlayerPrefs.Save();
    }


}
