/*
 * Runs the candy counting mini-game. Start caches the canvas and settings scripts, places the two
 * button groups by aspect mode, pre-creates twelve hidden candies and may open the tutorial.
 * StartTime resets score and stars, lays out a level through InstantiateLevel and starts a
 * countdown coroutine; when the countdown ends it sets the shared timerOn and clickable flags.
 * FixedUpdate then runs the clock, and at zero it locks input, turns the score into stars and
 * coins and hands them to the canvas for the time-up panel. Each rebuild after the first level
 * adds time and score, and PauseTimer, UseToken and the tutorial methods stop or resume the clock
 * through the same countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class CountTheCandieScript : MonoBehaviour {

    private GeneralSettings GeneralSettingsScript;
    public GameObject ButtonsLeft;
    public GameObject ButtonsRight;
    /// <summary>
    /// Both arrays are indexed by GeneralSettings.AspectMode - 1, so each needs one entry per
    /// aspect mode, starting with mode 1 at element 0.
    /// </summary>
    public Transform[] LeftPositions;
    public Transform[] RightPositions;
    /// <summary>
    /// Slots for candies; InstantiateLevel picks indexes 0 to 15, so at least 16 entries are
    /// needed.
    /// </summary>
    public Transform[] Positions;
    /// <summary>
    /// The randomly picked index into this array chooses both a candy's sprite and its shine mask
    /// in InstantiateLevel.
    /// </summary>
    public Sprite[] CandyStyles;
    public GameObject CandyForInstance;

    /// <summary>
    /// Set by StartTime and RestartGame; PauseTimer and CloseTutorial act only once it is true.
    /// </summary>
    private bool GameStarted;
    /// <summary>
    /// 1 on the first visit as read from PlayerPrefs, 0 after SetNotFirstTime.
    /// </summary>
    private int firstTimeOnLevel;

    /// <summary>
    /// Public static state: one value shared class-wide and readable without a reference; Start
    /// resets each of these.
    /// </summary>
    public static int currentLevel;
    public static int round;

    /// <summary>
    /// Seconds left on the clock; FixedUpdate counts it down, while InstantiateLevel and UseToken
    /// extend it.
    /// </summary>
    private float timerFloat;
    public static bool timerOn;
    public static int coinsEarned;
    /// <summary>
    /// Seconds added for each level after the first; Start sets 0.5.
    /// </summary>
    private float timeAdd;
    public static int currentScore;

    private bool TokenUsed;

    public static int totalStarsWon;

    //Locks player from clicking
    public static bool clickable;

    /// <summary>
    /// Number of candies shown in the current level, 5 to 12 as drawn by InstantiateLevel.
    /// </summary>
    public static int totalCandies;

    //Star requirements
    int star1Required = Mathf.FloorToInt(5899.9995f);
    /// <summary>
    /// Ascending thresholds for 1 to 6 stars, checked from the top in AddScore and CalculateStars;
    /// 7000 points, for example, pass 6500 but not 7300, giving 2 stars.
    /// </summary>
    int star2Required = Mathf.FloorToInt(6500.0f);
    int star3Required = Mathf.FloorToInt(7300.0f);
    int star4Required = Mathf.FloorToInt(8200.0f);
    int star5Required = Mathf.FloorToInt(9100.0f);
    int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    /// <summary>
    /// Twelve candy objects created once in Start and reused every level by toggling them active;
    /// 12 matches the largest count InstantiateLevel can draw.
    /// </summary>
    private List<GameObject> PoolList;
	/// <summary>
	/// Distinct slot indexes chosen for the current level.
	/// </summary>
	private List<int> IndexList;

    private CanvasMenuScript CanvasMenuScript;
    /// <summary>
    /// Handle of the running countdown coroutine, kept so PauseTimer can stop it.
    /// </summary>
    private Coroutine countdown;

    /// <summary>
    /// PlayerPrefs key holding the first-visit flag.
    /// </summary>
    private string PPname = "CountTheCandyFirst";


    // Use this for initialization
    void Start () {
        // GameObject.Find needs objects named Canvas and GeneralSettings in the scene; each lookup
        // runs once here.
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_COUNT, GlobalConstants.TUTORIAL_COUNT);

        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();

        ButtonsLeft.transform.position = LeftPositions[GeneralSettings.AspectMode - 1].position;
        ButtonsRight.transform.position = RightPositions[GeneralSettings.AspectMode - 1].position;
        CanvasMenuScript.RemoveTaskObject();

        //Init. PlayerPrefs - first time you visit game it will be 1, next time 0.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);
        // With no stored key, the default 1 counts as a first visit and the tutorial opens at
        // once.
        if (firstTimeOnLevel == 1)
        {
            CanvasMenuScript.ShowTutorial();
        }

        //Initialize all private variables
        currentLevel = 1;
        round = 1;
        timerFloat = 20.0f;
        timerOn = false;
        timeAdd = 0.5f;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        CanvasMenuScript.SetTimeText(timerFloat);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;
        TokenUsed = false;
        clickable = false;

        
        IndexList = new List<int>();
        //Create preallocated objects
        PoolList = new List<GameObject>();
        // Candies start inactive; InstantiateLevel activates only as many as the level needs.
        for (int i = 0; i < 12; i++)
        {
            GameObject go = Instantiate(CandyForInstance);
            PoolList.Add(go);
            go.SetActive(false);
        }


    }

    /// <summary>
    /// Runs on the physics step, where Time.deltaTime gives the fixed step length, so the clock
    /// drops by one step per call.
    /// </summary>
    void FixedUpdate()
    {
        if (timerOn)
        {
            if (timerFloat > 0.0f)
            {
                timerFloat -= Time.deltaTime;
                CanvasMenuScript.SetTimeText(timerFloat);
                if (timerFloat <= 5.0f && timerFloat >= 0.0f)
                {
                    CanvasMenuScript.SetTimeColor(1);
                }
                else
                {
                    CanvasMenuScript.SetTimeColor(0);
                }
            }
            else if (timerFloat <= 0.0f)
            {
                // The clock can go below zero on the last step; this branch then runs on the next
                // call, shows 0 and clears timerOn so the end-of-round work happens only once.
                clickable = false;
                CanvasMenuScript.SetTimeText(0.0f);
                timerOn = false;
                CalculateStars();
                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;
                // While an achievement display is on, the time-up panel is left to the else branch
                // below.
                if (!CanvasMenuScript.isAchiOn)
                {
                    Debug.Log("achi not on");
                    CanvasMenuScript.ShowTimeUpPanel();
                }
            }
        }
        //IF TIME RAN OUT - SHOW TROPHY/ACHIEVEMNET ANIMATION AND THAN SHOW TIME UP PANEL
        else
        {
            // With the clock off, this waits until an achievement has been shown and has closed;
            // resetting achiShown lets the panel open only once.
            if ((CanvasMenuScript.achiShown == true) && (CanvasMenuScript.isAchiOn == false))
            {
                Debug.Log("trebalo bi da udje ovde...");
                CanvasMenuScript.achiShown = false;
                CanvasMenuScript.ShowTimeUpPanel();
            }
        }


    }

    /// <summary>
    /// Stores 0 under PPname and saves it, so Start skips the automatic tutorial on later visits.
    /// </summary>
    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt(PPname, 0);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Starts a round by resetting stars and score, building a layout, setting the clock to 20
    /// seconds and running the countdown, which is what turns timerOn and clickable on.
    /// </summary>
    public void StartTime()
    {
        totalStarsWon = 0;
        CanvasMenuScript.SetKeysText(totalStarsWon);

        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        CanvasMenuScript.HidePlayButton();

        // Built before the clock reset, so any time InstantiateLevel adds when currentLevel is
        // above 1 is overwritten by the 20 seconds below.
        InstantiateLevel();

        CanvasMenuScript.SetScoreText(currentScore);
        timerFloat = 20.0f;
        CanvasMenuScript.SetTimeText(timerFloat);

        ShowCountdown();


    }

    /// <summary>
    /// Acts as a toggle: pauses if running or counting down, otherwise resumes through a countdown
    /// after the menu animation finishes.
    /// </summary>
    public void PauseTimer()
    {
        if (GameStarted == true)
        {
            // Running: stop the clock and lock taps.
            if (timerOn == true)
            {

                Debug.Log("Timer On True");
                timerOn = false;
                clickable = false;

            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
                // Mid-countdown: stopping the coroutine keeps it from setting timerOn, and the
                // panel has to be hidden here.
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
            }
            else if (timerOn == false)
            {
                Debug.Log("Unpause Before Coroutine");

                // Paused: wait for the menu animation, then resume through a new countdown.
                StartCoroutine(Unpause());


            }
        }

    }

    /// <summary>
    /// Buys five more seconds once the coin total reaches the bonus price, resumes through the
    /// countdown and then takes the coins; with fewer coins nothing happens. A clock stopped at
    /// -0.01, for example, becomes 4.99.
    /// </summary>
    public void UseToken()
    {
        if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME)
        {
            timerFloat += 5.0f;
            CanvasMenuScript.BonusTimeUsed++;
            CanvasMenuScript.ShowGameplayPanel();
            ShowCountdown();
            GeneralSettingsScript.SubCoinsForBonusTime();
        }


    }

    /// <summary>
    /// Hides every pooled candy and sets level 1 before StartTime, so InstantiateLevel adds no time
    /// or score to the fresh round.
    /// </summary>
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        CanvasMenuScript.SetTimeColor(0);



        for (int i = 0; i < PoolList.Count(); i++)
        {
            PoolList.ElementAt(i).SetActive(false);
        }

        currentLevel = 1;
        StartTime();
    }

    /// <summary>
    /// Builds a level: hides the pool, adds time and score for the level just finished, then draws
    /// 5 to 12 distinct slots and shows one pooled candy with a random style in each.
    /// </summary>
    public void InstantiateLevel()
    {
        for (int i = 0; i < PoolList.Count(); i++)
        {
            PoolList.ElementAt(i).SetActive(false);
        }

        ButtonsLeft.SetActive(true);
        ButtonsRight.SetActive(true);



        if (currentLevel > 1)
        {
            // At level 3 with 10.2 seconds left, for example, the clock resumes at 10.7.
            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
            AddScore();
        }

        // The integer Random.Range excludes its upper bound, so this gives 5 to 12, never more
        // than the 12 pooled candies.
        totalCandies = UnityEngine.Random.Range(5, 13);

		IndexList.Clear();
		for (int i = 0; i < totalCandies; i++)
		{
			// Redraws until the slot is unused, so all indexes are distinct; 16 slots leave room
			// for the 12 at most.
			int randPos = UnityEngine.Random.Range(0, 16);
			while (IndexList.Contains(randPos))
			{
				randPos = UnityEngine.Random.Range(0, 16);
			}
			IndexList.Add(randPos);
		}

		// Sorted ascending, so pooled candy i takes the i-th lowest slot.
		IndexList.Sort ();

		for (int i = 0; i < IndexList.Count; i++)
        {
			PoolList.ElementAt (i).transform.position = Positions.ElementAt(IndexList.ElementAt (i)).position;
			PoolList.ElementAt (i).SetActive (true);

            // The style index picks both the sprite and the shine mask below; an index above 9
            // leaves the mask at 0.
            int index = UnityEngine.Random.Range(0, CandyStyles.Count());
            PoolList.ElementAt(i).GetComponent<SpriteRenderer>().sprite = CandyStyles.ElementAt(index);

			int ShineMask = 0;

			switch (index) {
			case 0:
				ShineMask = 1;
				break;
			case 1:
				ShineMask = 2;
				break;
			case 2:
			case 3:
				ShineMask = 3;
				break;
			case 4:
            case 9:
				ShineMask = 4;
				break;
			case 5:
			case 6:
				ShineMask = 6;
				break;
			case 7:
				ShineMask = 5;
				break;
			case 8:
				ShineMask = 7;
				break;
			}

			// Each candy needs a child named JewelShine that carries JewelShineScript.
			PoolList.ElementAt (i).transform.Find("JewelShine").GetComponent<JewelShineScript>().SetShine(ShineMask);
        }


        // Taps reopen here only while the clock runs; during a countdown CountdownIenum enables
        // them instead.
        if (timerOn)
        {
            clickable = true;
        }



    }

    /// <summary>
    /// Opens only when the canvas allows the info button or before a round starts; with a running
    /// clock or countdown, PauseTimer stops it first, and before StartTime PauseTimer does nothing.
    /// </summary>
    public void ShowTutorial()
    {
        if( (CanvasMenuScript.infoClickable == true) || (GameStarted == false))
        {
            PauseTimer();
            clickable = false;
            CanvasMenuScript.ShowTutorial();
        }
        
    }

    /// <summary>
    /// Resumes through the countdown only once a round has started.
    /// </summary>
    public void CloseTutorial()
    {
        CanvasMenuScript.CloseTutorial();
        if (GameStarted == true)
            ShowCountdown();
    }

    /// <summary>
    /// Adds the per-level points, refreshes the score text and recomputes stars from the top
    /// threshold down, so the first threshold passed decides.
    /// </summary>
    public void AddScore()
    {
        currentScore += GlobalConstants.COUNT_CANDY_POINTS;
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
    /// Same ladder as AddScore without the score text, then 100 coins per star, so 4 stars give
    /// 400.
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
    /// Locks taps and stores the coroutine handle so PauseTimer can cancel the countdown.
    /// </summary>
    public void ShowCountdown()
    {
        clickable = false;
        CanvasMenuScript.ShowCountdown();
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
    }

    /// <summary>
    /// Waits the canvas countdown length, then closes the panel and turns on the clock and taps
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
    /// Waits MenuOpenAnimationLength, then starts the countdown.
    /// </summary>
    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }
}
