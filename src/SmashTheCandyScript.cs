/*
 * Runs a timed round in which candies pop up at fixed positions and each smash adds score, stars
 * and, on every third smash, extra time. Start builds one hidden candy per position and resets the
 * shared static state. StartTime, RestartGame, UseToken and resuming from a pause all go through
 * ShowCountdown, whose coroutine switches the timer on and calls InstantiateLevel to show candies
 * in free slots. FixedUpdate runs the timer down and, at zero, works out stars and coins and hands
 * them to the canvas script for the time-up panel. Many fields are public static, so other scripts
 * can read and change the timer state, score and slot flags directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SmashTheCandyScript : MonoBehaviour
{
    /// <summary>
    /// Found by object name in Start and used only to take coins off when bonus time is bought.
    /// </summary>
    private GeneralSettings GeneralSettingsScript;

    //array of filled holes
    public bool[] ActiveObjectList;

    /// <summary>
    /// Spawn points. Start creates one candy per entry, so the candy at list index i sits at
    /// CandyPositions[i], and ActiveObjectList is indexed by that same slot number.
    /// </summary>
    public Transform[] CandyPositions;

    /// <summary>
    /// Template cloned once per position in Start; every clone reuses its local rotation.
    /// </summary>
    public GameObject CandyForInstance;

    /// <summary>
    /// Set by StartTime and RestartGame. Until then PauseTimer does nothing, and CloseTutorial does
    /// not start a countdown.
    /// </summary>
    private bool GameStarted;

    /// <summary>
    /// Read from PlayerPrefs in Start with a default of 1, so a player with no saved value sees the
    /// tutorial; SetNotFirstTime turns it to 0.
    /// </summary>
    private int firstTimeOnLevel;

    /// <summary>
    /// PlayerPrefs key under which the first-time flag is stored.
    /// </summary>
    string PPname = "SmashTheCandyFirst";

    //current level
    public static int currentLevel;

    /// <summary>
    /// Set to 1 in Start and not changed anywhere else in this class.
    /// </summary>
    public static int round;

    //timer
    private float timerFloat;
    //must use this in the button to check if board can be tapped
    public static bool timerOn;

    /// <summary>
    /// Written only by CalculateStars, as stars times 100.
    /// </summary>
    public static int coinsEarned;

    /// <summary>
    /// Seconds added to the timer on every third smash; Start sets it to 1.
    /// </summary>
    private float timeAdd;

    //current score
    public static int currentScore;

    private bool TokenUsed;

    //total stars won
    public static int totalStarsWon;
    /// <summary>
    /// Becomes true once the countdown coroutine has shown the candies.
    /// </summary>
    public static bool clickable;

    /// <summary>
    /// Candy clones from Start, in CandyPositions order. They are shown and hidden rather than
    /// destroyed, and InstantiateLevel indexes them with the same slot number it uses in
    /// ActiveObjectList.
    /// </summary>
    private List<GameObject> InstantiatedCandies;

    /// <summary>
    /// Smashes since the last time bonus; SmashCandie resets it to 0 when it reaches 3.
    /// </summary>
    public static int smashedCandies;
    /// <summary>
    /// Flags for candy slots 1, 2 and 3. InstantiateLevel spawns only into a slot whose flag is
    /// false and then sets it to true. This class clears the flags only in Start, so a slot
    /// reappears only after something else sets its flag back to false.
    /// </summary>
    public static bool objectOne;
    public static bool objectTwo;
    public static bool objectThree;

    private int totalSmash;

    /// <summary>
    /// FloorToInt of a whole number leaves it unchanged, so the one- to five-star thresholds are
    /// 5000, 6000, 7000, 8000 and 9000 points.
    /// </summary>
    int star1Required = Mathf.FloorToInt(5000);
    int star2Required = Mathf.FloorToInt(6000);
    int star3Required = Mathf.FloorToInt(7000);
    int star4Required = Mathf.FloorToInt(8000);
    int star5Required = Mathf.FloorToInt(9000);
    /// <summary>
    /// AddScore and CalculateStars test this six-star threshold first.
    /// </summary>
    int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

    //canvas things
    private CanvasMenuScript CanvasMenuScript;
    /// <summary>
    /// Handle of the running countdown coroutine, kept so PauseTimer can stop it partway through.
    /// </summary>
    private Coroutine countdown;

    /// <summary>
    /// Looks up both helper scripts before anything else, because every later step calls into the
    /// canvas script.
    /// </summary>
    void Start()
    {
        //access to Canvas script
        CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
        CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_SMASH, GlobalConstants.TUTORIAL_SMASH);

        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();

        CanvasMenuScript.RemoveTaskObject();

        // Returns 1 when the key has never been saved.
        firstTimeOnLevel = PlayerPrefs.GetInt(PPname, 1);

        if (firstTimeOnLevel == 1) {
            CanvasMenuScript.ShowTutorial();
        }

        // Static fields keep their values across scene loads, so each one is reset here on entry.
        currentLevel = 1;

        round = 1;

        // A round lasts 20 seconds; StartTime sets the same value again.
        timerFloat = 20;

        timerOn = false;

        timeAdd = 1;

        CanvasMenuScript.SetAddTimeText(timeAdd);

        CanvasMenuScript.SetTimeText(timerFloat);

        currentScore = 0;

        totalStarsWon = 0;

        coinsEarned = 0;

        GameStarted = false;

        TokenUsed = false;

        clickable = false;

        totalSmash = 0;

        smashedCandies = 0;

        InstantiatedCandies = new List<GameObject>();

        // One clone per spawn point, so the clone at index i always belongs to position i.
        for(int i = 0; i < CandyPositions.Count(); i++) {

            GameObject objectToInstantiate = Instantiate(CandyForInstance, CandyPositions.ElementAt(i).position, CandyForInstance.transform.localRotation);

            objectToInstantiate.name = "Candy_" + i;

            // Every clone uses a fixed scale of 0.85, whatever the template's own scale is.
            objectToInstantiate.transform.localScale = new Vector3(0.85f,0.85f,0.85f);

            InstantiatedCandies.Add(objectToInstantiate);

            // Hidden until InstantiateLevel picks its slot.
            objectToInstantiate.SetActive(false);

        }

        objectOne = false;
        objectTwo = false;
        objectThree = false;
    }

    /// <summary>
    /// Drives the round timer while timerOn is true. Otherwise it watches for an achievement popup
    /// that has closed, so the deferred time-up panel can be shown.
    /// </summary>
    void FixedUpdate()
    {
        if(timerOn) {

                if (timerFloat > 0) {

                    // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each step
                    // removes one fixed interval.
                    timerFloat -= Time.deltaTime;

                    CanvasMenuScript.SetTimeText(timerFloat);

                    // Colour 1 marks the last five seconds; for example, 4.9 seconds left turns
                    // the text to colour 1, and 5.1 seconds keeps colour 0.
                    if( timerFloat <= 5 && timerFloat >= 0 ) {

                        CanvasMenuScript.SetTimeColor(1);

                    }
                    else {

                        CanvasMenuScript.SetTimeColor(0);

                    }

                }
                else {

                    // Shows 0 instead of the small negative value left after the last subtraction.
                    CanvasMenuScript.SetTimeText(0);

                    // Clearing timerOn first keeps this branch from running again on the next
                    // step.
                    timerOn = false;

                    CalculateStars();

                    // Results are copied to the canvas script after CalculateStars has updated
                    // them.
                    CanvasMenuScript.CoinsEarned = coinsEarned;

                    CanvasMenuScript.KeysEarned = totalStarsWon;

                    CanvasMenuScript.PointsEarned = currentScore;

                    // While an achievement popup is up, the time-up panel is held back for the
                    // else branch below.
                    if (!CanvasMenuScript.isAchiOn) {
                        Debug.Log("achi not on");
                        CanvasMenuScript.ShowTimeUpPanel();

                    }

                }
            
        }
        else {

            // Shows the held-back time-up panel once the achievement popup has closed, and clears
            // achiShown so it is shown only once.
            if (CanvasMenuScript.achiShown == true && CanvasMenuScript.isAchiOn == false) {

                Debug.Log("trebalo bi da udje ovde...");
                CanvasMenuScript.achiShown = false;
                CanvasMenuScript.ShowTimeUpPanel();
            }

            
        }

    }

    /// <summary>
    /// Resets the score, stars and timer for a new round, then hands control to ShowCountdown; the
    /// timer itself starts only when the countdown finishes.
    /// </summary>
    public void StartTime() {

        GameStarted = true;

        TokenUsed = false;

        //get star value
        totalStarsWon = 0;
        // Stars are cleared and shown at once; coinsEarned keeps its old value until
        // CalculateStars runs again.
        CanvasMenuScript.SetKeysText(totalStarsWon);

        currentScore = 0;

        CanvasMenuScript.HidePlayButton();

        CanvasMenuScript.SetScoreText(0);

        timerFloat = 20;

        CanvasMenuScript.SetTimeText(timerFloat);

        ShowCountdown();
    }

    /// <summary>
    /// Works as a toggle, chosen by the current state. A running timer is stopped. A visible
    /// countdown is cancelled and hidden. Otherwise play resumes through Unpause.
    /// </summary>
    public void PauseTimer() {

        if(GameStarted) {

            if(timerOn) {

                timerOn = false;

            }
            else if(CanvasMenuScript.CountdownPanel.activeSelf) {

                // Uses the handle stored by ShowCountdown. Stopping the coroutine means the timer
                // is not switched back on and InstantiateLevel is not called.
                StopCoroutine(countdown);
                CanvasMenuScript.CountdownPanel.SetActive(false);

            }
            else {

                // Resuming waits for the menu animation and then runs a fresh countdown.
                StartCoroutine(Unpause());

            }

        }

    }

    /// <summary>
    /// Buys five extra seconds when the player has at least the required coins, then resumes play
    /// through a new countdown. With too few coins nothing changes.
    /// </summary>
    public void UseToken() {

        if(GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) {

            timerFloat += 5;

            CanvasMenuScript.BonusTimeUsed++;

            CanvasMenuScript.ShowGameplayPanel();

            ShowCountdown();
            // Coins are taken off only on the branch where the bonus was granted.
            GeneralSettingsScript.SubCoinsForBonusTime();

        }

    }

    /// <summary>
    /// Stops the timer, resets the level counter and timer colour, and removes tagged objects from
    /// the scene before starting a fresh round through StartTime.
    /// </summary>
    public void RestartGame() {
        
        timerOn = false;

        GameStarted = true;

        currentLevel = 1;

        CanvasMenuScript.SetTimeColor(0);

        // Finds every tagged candy object in the scene and destroys it.
        GameObject[] candies = GameObject.FindGameObjectsWithTag("MatchCandy");

        for(int i = 0; i < candies.Count(); i++) {

            Destroy(candies.ElementAt(i));

        }

        GameObject[] hole = GameObject.FindGameObjectsWithTag("CandyHole");

        for(int i = 0; i < hole.Count(); i++) {

            Destroy(hole.ElementAt(i));

        }

        // StartTime resets the score and timer and starts the countdown.
        StartTime();

    }

    /// <summary>
    /// Shows at most one spawn step's candies per call, and only while the timer runs. Below level
    /// 5 there is one candy slot, from level 5 up to 14 there are two, and from 15 on there are
    /// three. In each tier the first branch in the chain that matches is the only one that runs.
    /// </summary>
    public void InstantiateLevel() {

        // Re-enables every spawn point object before any candy is picked.
        for(int i = 0; i < CandyPositions.Count(); i++){

            CandyPositions[i].gameObject.SetActive(true);

        }

        // The countdown coroutine sets timerOn before calling this method, which is why it can
        // spawn there.
        if (timerOn) {

            if (currentLevel < 5) {

                if (objectOne == false) {

                    Debug.Log("lvl<5, objOne");

                    objectOne = true;

                    // Keeps drawing random slots until it finds a free one. At least one entry
                    // must be false, or the loop does not end.
                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    // The candy is styled, made visible, and told its slot index and slot number,
                    // so it knows which flag it belongs to.
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 1;

                    // The int overload of Random.Range excludes its upper bound, so this picks
                    // animation 1, 2 or 3.
                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    // The level goes up by one per spawning call. For example, a call at level 4
                    // spawns one candy and moves to level 5, and the next call, with both flags
                    // clear, spawns two.
                    currentLevel++;

                }

            }
            else if (currentLevel < 15 && currentLevel >= 5) {

                // When both slots are free, both fill in one call, with fixed animations 1 and 2,
                // but the level still rises by only one.
                if (!objectOne && !objectTwo) {

                    Debug.Log("lvl 5-15, objOne && objTwo");

                    objectOne = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 1;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown1");

                    objectTwo = true;

                    int secondRandomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[secondRandomIndex] == true) {

                        secondRandomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[secondRandomIndex] = true;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(secondRandomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().index = secondRandomIndex;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().objectNumber = 2;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<Animation>().Play("UpAndDown2");

                    currentLevel++;

                }
                else if (objectOne == false) {

                    Debug.Log("lvl 5-15, objOne");

                    objectOne = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 1;

                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    currentLevel++;

                }
                else if (objectTwo == false) {

                    Debug.Log("lvl 5-15, objTwo");

                    objectTwo = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 2;

                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    currentLevel++;

                }

            }

            else if (currentLevel >= 15) {
                
                // When slots 1 and 3 are both free, they fill together with animations 1 and 3.
                // Slot 2 is left to the branches below.
                if(!objectOne && !objectThree) {

                    Debug.Log("lvl 15<, objOne && objTwo && objThree");

                    objectOne = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 1;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown1");

                    objectThree = true;

                    int secondRandomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[secondRandomIndex] == true) {

                        secondRandomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[secondRandomIndex] = true;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(secondRandomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().index = secondRandomIndex;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<SmashObjectClass>().objectNumber = 3;

                    InstantiatedCandies.ElementAt(secondRandomIndex).GetComponent<Animation>().Play("UpAndDown3");

                    currentLevel++;

                }
                else if (objectOne == false) {

                    objectOne = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 1;

                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    currentLevel++;

                }
                else if (objectTwo == false) {

                    objectTwo = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 2;

                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    currentLevel++;

                }
                else if (objectThree == false) {

                    objectThree = true;

                    int randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);
                    while (ActiveObjectList[randomIndex] == true) {

                        randomIndex = UnityEngine.Random.Range(0, ActiveObjectList.Length);

                    }

                    ActiveObjectList[randomIndex] = true;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().SetStyle();

                    InstantiatedCandies.ElementAt(randomIndex).SetActive(true);

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().index = randomIndex;

                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<SmashObjectClass>().objectNumber = 3;

                    int randomAnimation = UnityEngine.Random.Range(1, 4);
                    InstantiatedCandies.ElementAt(randomIndex).GetComponent<Animation>().Play("UpAndDown" + randomAnimation);

                    currentLevel++;

                }

            }

        }

    }

    /// <summary>
    /// Opens the tutorial only while the info button is allowed, or before a round has begun,
    /// pausing the round first.
    /// </summary>
    public void ShowTutorial() {

        if(CanvasMenuScript.infoClickable || !GameStarted) {

            PauseTimer();

            CanvasMenuScript.ShowTutorial();

        }

    }

    /// <summary>
    /// Closing the tutorial during a round resumes play through a new countdown. Before the first
    /// round it just closes.
    /// </summary>
    public void CloseTutorial() {
        
        CanvasMenuScript.CloseTutorial();

        if (GameStarted) {
            ShowCountdown();
        }
    }

    /// <summary>
    /// Adds one smash's points and recomputes stars from the new total. For example, a score of
    /// 6500 meets the 6000 threshold but not 7000, so it gives 2 stars, as long as the six-star
    /// constant is higher.
    /// </summary>
    public void AddScore() {
        currentScore += GlobalConstants.SMASH_CANDY_POINTS;
        CanvasMenuScript.SetScoreText(currentScore);

        if(currentScore >= star6Required) {
            totalStarsWon = 6;
        }
        else if (currentScore >= star5Required) {
            totalStarsWon = 5;
        }
        else if (currentScore >= star4Required) {
            totalStarsWon = 4;
        }
        else if (currentScore >= star3Required) {
            totalStarsWon = 3;
        }
        else if (currentScore >= star2Required) {
            totalStarsWon = 2;
        }
        else if (currentScore >= star1Required) {
            totalStarsWon = 1;
        }
        else {
            totalStarsWon = 0;
        }

        // The star counter updates live, on every smash.
        CanvasMenuScript.SetKeysText(totalStarsWon);
    }


    /// <summary>
    /// Uses the same threshold chain as AddScore and then converts stars to coins. For example, 3
    /// stars give 300 coins.
    /// </summary>
    public void CalculateStars() {

        if (currentScore >= star6Required) {
            totalStarsWon = 6;
        }
        else if (currentScore >= star5Required) {
            totalStarsWon = 5;
        }
        else if (currentScore >= star4Required) {
            totalStarsWon = 4;
        }
        else if (currentScore >= star3Required) {
            totalStarsWon = 3;
        }
        else if (currentScore >= star2Required) {
            totalStarsWon = 2;
        }
        else if (currentScore >= star1Required) {
            totalStarsWon = 1;
        }
        else {
            totalStarsWon = 0;
        }

        Debug.Log("total score = " + currentScore + ", one star = " + star1Required);

        coinsEarned = totalStarsWon * 100;

    }

    /// <summary>
    /// Shows the countdown panel and starts the coroutine that begins play.
    /// </summary>
    public void ShowCountdown() {

        CanvasMenuScript.ShowCountdown();

        // The handle is stored so PauseTimer can cancel this countdown.
        countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));


    }

    //count down and activate the board for playing
    IEnumerator CountdownIenum(float time, GameObject objectDisable) {

        // Waits for the countdown animation length before closing the panel.
        yield return new WaitForSeconds(time);

        CanvasMenuScript.CloseCountdown();

        // Must happen before InstantiateLevel, which spawns nothing while timerOn is false.
        timerOn = true;

        InstantiateLevel();

        clickable = true;

    }

    /// <summary>
    /// Waits for the menu close animation before counting down again.
    /// </summary>
    IEnumerator Unpause() {

        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);

        ShowCountdown();

    }

    //task things
    public void SetNotFirstTime() {

        // Saving 0 makes Start skip the automatic tutorial next time.
        firstTimeOnLevel = 0;

        PlayerPrefs.SetInt(PPname, 0);
        // Writes the preference to storage right away, rather than waiting for a normal quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts a smash, adds its score, and grants bonus time on every third smash.
    /// </summary>
    public void SmashCandie () {

        smashedCandies++;
        totalSmash++;

        AddScore();

        // For example, after the third smash the timer gains timeAdd (1 second) and the counter
        // goes back to 0, so the sixth smash gives the next bonus.
        if(smashedCandies == 3) {

            timerFloat += timeAdd;
            CanvasMenuScript.AnimateAddTime();
            smashedCandies = 0;
        }

    }

}
