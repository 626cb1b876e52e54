/*
 * Runs the candy blasting mini-game. Start caches the canvas and settings scripts and may open the
 * tutorial; StartTime resets score and builds a board, and a countdown coroutine then turns on the
 * shared timerOn and clickable flags. Each board fills every slot in CandyPositions with a few
 * candies of the target style, one bomb that wears the same sprite and candies of other styles.
 * ExplodeTheCandyClass reads these statics on each tap, calls AddScore for each correct candy and,
 * when totalCandies reaches zero, raises currentLevel and calls InstantiateLevel. FixedUpdate ends
 * the round when the clock runs out, and EndGame, reached through ExplodeTheCandyClass.EndGame,
 * picks the closing panel from bombExploded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class ExplodeTheCandyScript : MonoBehaviour {

    private GeneralSettings GeneralSettingsScript;
    public Sprite[] CandyStyles;
    /// <summary>
    /// One slot per board object; every slot is filled each level, and the sampling in
    /// InstantiateLevel needs more slots than correct candies.
    /// </summary>
    public Transform[] CandyPositions;

    public Transform CandyTaskPosition;

    public GameObject ExplodeBomb;
    public GameObject ExplodeCandy;
    public AnimationClip GameplayShowAnimation;


    private bool GameStarted;
    private int firstTimeOnLevel;

    public static int currentLevel;
    public static int round;

    private float timerFloat;
    public static bool timerOn;
    public static int coinsEarned;
    /// <summary>
    /// Correct candies left on the board; ExplodeTheCandyClass lowers it and builds a new level at
    /// zero.
    /// </summary>
    public static int totalCandies;
    /// <summary>
    /// Public, but Start overwrites any Inspector value with 1 second.
    /// </summary>
    public float timeAdd;
    public static int currentScore;

    private bool TokenUsed;

    public static int totalStarsWon;

    //Locks player from clicking
    public static bool clickable;

    //Indexes of correct candies
    ArrayList CorrectCandyPositions;
    /// <summary>
    /// Slot of the single bomb, never one of CorrectCandyPositions.
    /// </summary>
    int BombPosition;
    /// <summary>
    /// Set by a bomb tap and reset in Start; EndGame reads it to pick the closing panel.
    /// </summary>
    public static bool bombExploded;


    //Star requirements
    int star1Required = Mathf.FloorToInt(3750.0f);
    /// <summary>
    /// Thresholds rise by 1250 from 3750 to 8750 before the six-star constant; 6400 points, for
    /// example, pass 6250 and give 3 stars.
    /// </summary>
    int star2Required = Mathf.FloorToInt(5000.0f);
    int star3Required = Mathf.FloorToInt(6250.0f);
    int star4Required = Mathf.FloorToInt(7500.0f);
    int star5Required = Mathf.FloorToInt(8750.0f);
    int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    /// <summary>
    /// Style index of this board's target, shown as the task object and given to the correct
    /// candies and the bomb.
    /// </summary>
    public static int IndexForTaskcandy;

    private CanvasMenuScript CanvasMenuScript;
    /// <summary>
    /// Handle of the running countdown coroutine, kept so PauseTimer can stop it.
    /// </summary>
    private Coroutine countdown;

    /// <summary>
    /// PlayerPrefs key holding the first-visit flag.
    /// </summary>
    private string PPname = "ExplodeTheCandyFirst";


    // Use this for initialization
    void Start()
    {
        // GameObject.Find needs objects named Canvas and GeneralSettings in the scene.
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_BLAST, GlobalConstants.TUTORIAL_BLAST);

        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();


        //Init. PlayerPrefs - first time you visit game it will be 1, next time 0.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);
        // With no stored key, the default 1 counts as a first visit and the tutorial opens at
        // once.
        if (firstTimeOnLevel == 1)
        {
            CanvasMenuScript.ShowTutorial();
        }

        //Initialize all private variables
        bombExploded = false;
        currentLevel = 1;
        round = 1;
        timerFloat = 20.0f;
        timerOn = false;
        timeAdd = 1.0f;
        CanvasMenuScript.SetAddTimeText(timeAdd);
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;
        TokenUsed = false;
        clickable = false;



        // Created here and cleared by each InstantiateLevel, so Start must run before the first
        // board is built.
        CorrectCandyPositions = new ArrayList();
    }

    /// <summary>
    /// Counts the clock down once per physics step; at or below zero it locks taps, computes stars
    /// and coins, hands them to the canvas and opens the time-up panel unless an achievement
    /// display is on.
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
                CanvasMenuScript.SetTimeText(0.0f);
                clickable = false;
                timerOn = false;
                CalculateStars();
                CanvasMenuScript.CoinsEarned = coinsEarned;
                CanvasMenuScript.KeysEarned = totalStarsWon;
                CanvasMenuScript.PointsEarned = currentScore;
                if (!CanvasMenuScript.isAchiOn)
                {
                    Debug.Log("!is achi on...");
                    CanvasMenuScript.ShowTimeUpPanel();
                }
            }
        }


    }


    /// <summary>
    /// Stops the clock and gives the canvas the final score, stars and coins. It then shows the
    /// time-up panel when no bomb went off; after a bomb it shows the achievement panel followed
    /// later by the finished panel, or the finished panel at once.
    /// </summary>
    public void EndGame()
    {
        timerOn = false;
        CalculateStars();
        CanvasMenuScript.CoinsEarned = coinsEarned;
        CanvasMenuScript.KeysEarned = totalStarsWon;
        CanvasMenuScript.PointsEarned = currentScore;

        CanvasMenuScript.SetFinishedScoreText(currentScore);
        CanvasMenuScript.SetFinishCoinsEarnedText(coinsEarned);

        //finish game
        if (!(bombExploded))
        {
            CanvasMenuScript.ShowTimeUpPanel();
        }
        else if (CanvasMenuScript.isAchiOn == true)
        {
            Debug.Log("Achi is on!");
            CanvasMenuScript.ShowAchiPanel();

            // Invoke looks up StartFinish by name, so that method name must stay as is; the delay
            // is the length of the AchiAnimation clip on the object named AchiPanel.
            Invoke("StartFinish", GameObject.Find("AchiPanel").GetComponent<Animation>().GetClip("AchiAnimation").length);
        }
        else
        {
            Debug.Log("Achi is NOT on!");
            CanvasMenuScript.ShowGameFinishedPanel();
        }

    }

    /// <summary>
    /// Delayed second step of the bomb ending, run once the achievement animation is over.
    /// </summary>
    public void StartFinish()
    {
        Debug.Log("Finish the game...");
        CanvasMenuScript.ShowGameFinishedPanel();
    }


    /// <summary>
    /// Resets score and stars, builds the board, sets the clock to 20 seconds and starts the
    /// countdown that enables the clock and taps.
    /// </summary>
    public void StartTime() {

        GameStarted = true;
        TokenUsed = false;
        currentScore = 0;
        totalStarsWon = 0;
        CanvasMenuScript.HidePlayButton();

        InstantiateLevel();

        CanvasMenuScript.SetScoreText(currentScore);
        CanvasMenuScript.SetKeysText(totalStarsWon);
        timerFloat = 20.0f;
        CanvasMenuScript.SetTimeText(timerFloat);

        ShowCountdown();


    }

    /// <summary>
    /// Toggle with three cases: stop a running clock, cancel a countdown in progress, or resume
    /// through a new countdown after the menu animation; before a round starts it does nothing.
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
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);
            }
            else if (timerOn == false)
            {
                StartCoroutine(Unpause());
               
            }

        }

    }

    /// <summary>
    /// Adds five seconds only when the coin total reaches the bonus price, resumes through the
    /// countdown and then takes the coins.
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
    /// Sets level 1 so the new board adds no time, plays the exit animation on every tagged bomb
    /// and candy, then starts a new round.
    /// </summary>
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        currentLevel = 1;
        CanvasMenuScript.SetTimeColor(0);

        //Destroy bombs with tag ExplodeBomb
        GameObject[] tempBombs = GameObject.FindGameObjectsWithTag("ExplodeBomb");
        // FindGameObjectsWithTag returns only active objects, and it runs before StartTime creates
        // the new board, so the fresh objects are not removed.
        for (int i = 0; i < tempBombs.Count(); i++)
        {
            StartCoroutine(DestroyBomb(tempBombs.ElementAt(i)));
        }

        //Destroy Jewels with tag ExplodeCandy
        GameObject[] tempCandies = GameObject.FindGameObjectsWithTag("ExplodeCandy");
        for (int i = 0; i < tempCandies.Count(); i++)
        {
            StartCoroutine(DestroyJewel(tempCandies.ElementAt(i)));
        }

        StartTime();
    }

    /// <summary>
    /// Plays the exit clip, waits for its length and then destroys the object; the object needs an
    /// Animation with a clip named JewelOutExplode.
    /// </summary>
    IEnumerator DestroyJewel(GameObject obj)
    {
        obj.GetComponent<Animation>().Play("JewelOutExplode");

        yield return new WaitForSeconds(obj.GetComponent<Animation>().GetClip("JewelOutExplode").length);

        Destroy(obj);
    }

    /// <summary>
    /// Same as DestroyJewel, but using a clip named BombOut.
    /// </summary>
    IEnumerator DestroyBomb(GameObject obj)
    {
        obj.GetComponent<Animation>().Play("BombOut");

        yield return new WaitForSeconds(obj.GetComponent<Animation>().GetClip("BombOut").length);

        Destroy(obj);
    }

    /// <summary>
    /// Clears the old board with exit animations, adds time for each level after the first, then
    /// chooses the correct slots, a bomb slot and the target style and creates one object per slot.
    /// </summary>
    public void InstantiateLevel()
    {
        //Destroy bombs with tag ExplodeBomb
        GameObject[] tempBombs = GameObject.FindGameObjectsWithTag("ExplodeBomb");
        // Old objects are collected before any new ones exist, so only the previous board gets the
        // exit animation.
        if (tempBombs.Count() > 0)
        {
            for (int i = 0; i < tempBombs.Count(); i++)
            {

                StartCoroutine(DestroyBomb(tempBombs.ElementAt(i)));
            }

        }
        //Destroy Jewels with tag ExplodeCandy
        GameObject[] tempCandies = GameObject.FindGameObjectsWithTag("ExplodeCandy");
        if (tempCandies.Count() > 0)
        {
            for (int i = 0; i < tempCandies.Count(); i++)
            {
                StartCoroutine(DestroyJewel(tempCandies.ElementAt(i)));
            }
        }

        if (currentLevel > 1)
        {
            // Adds 1 second per level, so 12.3 seconds left becomes 13.3; score comes per correct
            // tap, not from here.
            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
        }

        // Upper bounds are exclusive: levels 1 to 3 get 2 or 3 correct candies, 4 to 7 get 4 or 5,
        // and 8 onward get 6 to 8.
        if (currentLevel <= 3)
        {
            totalCandies = UnityEngine.Random.Range(2, 4);

        }
        else if (currentLevel <= 7)
        {
            totalCandies = UnityEngine.Random.Range(4, 6);
        }
        else
        {
            totalCandies = UnityEngine.Random.Range(6, 9);
        }




        CorrectCandyPositions.Clear();

        for (int i = 0; i < totalCandies; i++)
        {
            // Redraws until the slot is new; these loops end only if CandyPositions has more slots
            // than totalCandies.
            int tempIndex = UnityEngine.Random.Range(0, CandyPositions.Count());
            while (CorrectCandyPositions.Contains(tempIndex))
            {
                tempIndex = UnityEngine.Random.Range(0, CandyPositions.Count());
            }
            CorrectCandyPositions.Add(tempIndex);
        }

        //Get position for the Bomb
        BombPosition = UnityEngine.Random.Range(0, CandyPositions.Count());
        // The bomb takes a slot that no correct candy holds.
        while (CorrectCandyPositions.Contains(BombPosition))
        {
            BombPosition = UnityEngine.Random.Range(0, CandyPositions.Count());
        }

        //Get random type of candy
        IndexForTaskcandy = UnityEngine.Random.Range(0, CandyStyles.Count());
        // Shows the target sprite on the canvas as the task.
        CanvasMenuScript.SetTaskObject(CandyStyles[IndexForTaskcandy]);

        // Each slot gets exactly one object, checked as bomb first, then correct candy, then other
        // candy.
        for (int i = 0; i < CandyPositions.Count(); i++)
        {
            if (BombPosition == i)
            {
                //Create prefab ClassBomb
                GameObject tempHolder = Instantiate(ExplodeBomb, CandyPositions[BombPosition].position, ExplodeBomb.transform.rotation);

                // Shine follows the style index in groups of three: 0 to 2 give 1, 3 to 5 give 2
                // and 6 to 8 give 5; any other index sets no shine.
                switch (IndexForTaskcandy)
                {
                    case 0:
                    case 1:
                    case 2:
                        tempHolder.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(1);
                        break;
                    case 3:
                    case 4:
                    case 5:
                        tempHolder.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(2);
                        break;
                    case 6:
                    case 7:
                    case 8:
                        tempHolder.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(5);
                        break;

                }

                // The bomb uses the target sprite, the same one the correct candies show.
                tempHolder.GetComponent<SpriteRenderer>().sprite = CandyStyles[IndexForTaskcandy];

            }
            else if (CorrectCandyPositions.Contains(i))
            {
                //Create same one as the task
                GameObject tempCandy = Instantiate(ExplodeCandy, CandyPositions[i].position, ExplodeCandy.transform.rotation);
                tempCandy.GetComponent<SpriteRenderer>().sprite = CandyStyles[IndexForTaskcandy];
                // Makes a tap on this candy score in ExplodeTheCandyClass.
                tempCandy.GetComponent<ExplodeTheCandyClass>().IsCorrectCandy = true;

                switch (IndexForTaskcandy)
                {
                    case 0:
                    case 1:
                    case 2:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(1);
                        break;
                    case 3:
                    case 4:
                    case 5:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(2);
                        break;
                    case 6:
                    case 7:
                    case 8:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(5);
                        break;

                }

            }
            else
            {
                //Create other candy
                GameObject tempCandy = Instantiate(ExplodeCandy, CandyPositions[i].position, ExplodeCandy.transform.rotation);
                // Redraws until the style differs from the target, which needs at least two
                // CandyStyles.
                int tempRand = UnityEngine.Random.Range(0, CandyStyles.Count());
                while (tempRand == IndexForTaskcandy)
                {
                    tempRand = UnityEngine.Random.Range(0, CandyStyles.Count());
                }
                tempCandy.GetComponent<SpriteRenderer>().sprite = CandyStyles[tempRand];
                tempCandy.GetComponent<ExplodeTheCandyClass>().IsCorrectCandy = false;

                switch (tempRand)
                {
                    case 0:
                    case 1:
                    case 2:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(1);
                        break;
                    case 3:
                    case 4:
                    case 5:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(2);
                        break;
                    case 6:
                    case 7:
                    case 8:
                        tempCandy.transform.Find("JewelShine").gameObject.GetComponent<JewelShineScript>().SetShine(5);
                        break;

                }
            }
        }

    }

    /// <summary>
    /// Allowed when the canvas permits the info button or before a round starts; PauseTimer first
    /// stops a running clock or countdown.
    /// </summary>
    public void ShowTutorial()
    {
        if ((CanvasMenuScript.infoClickable == true) || (GameStarted == false))
        {
            PauseTimer();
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
    /// Called by ExplodeTheCandyClass for each correct tap; adds the points and recomputes stars
    /// from the top threshold down.
    /// </summary>
    public void AddScore()
    {
        currentScore += GlobalConstants.EXPLODE_CANDY_POINTS;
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
    /// Same ladder as AddScore without the UI, then 100 coins per star, so 3 stars give 300.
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

    /// <summary>
    /// Stores 0 under PPname and saves it, so Start skips the automatic tutorial on later visits.
    /// </summary>
    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt(PPname, 0);
        PlayerPrefs.Save();
    }
}
