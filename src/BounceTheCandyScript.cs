/*
 * Runs the throw-the-jewel round. StartTime spawns a ring at one of three random spots and a
 * jewel, then a countdown turns on input and a 20-second timer that FixedUpdate drains. Each
 * Bounce call either scores and extends the timer or misses. DestroyBox and DestroyBox1 then wait
 * out the animations, remove both objects and spawn the next pair. The static clickable flag gates
 * the buttons and is cleared during countdowns, pauses and throws. When time runs out, stars and
 * coins are worked out and handed to CanvasMenuScript for the time-up panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Linq;

public class BounceTheCandyScript : MonoBehaviour
{
    private GeneralSettings GeneralSettingsScript;

    /// <summary>
    /// Index 0 is used when GeneralSettings.AspectMode is 1, and index 1 otherwise.
    /// </summary>
    public Transform[] ButtonPos;

    public GameObject ButtonHolder;

    public GameObject CandyPos;

    public GameObject BoxObject;
    public GameObject CandyObject;
    /// <summary>
    /// Spawn points for the ring, indexed by boxPosition from 0 to 2.
    /// </summary>
    public GameObject[] BoxPositions;

    public GameObject Button1;
    public GameObject Button2;
    public GameObject Button3;

    bool GameStarted;
    int firstTimeOnLevel;

    public static int currentLevel;
    public static int round;
    private float timerFloat;
    public static bool timerOn;
    public static int totalCandies;
    private float timeAdd;

    public static int currentScore;
    public static int totalStarsWon;
    public static int coinsEarned;

    /// <summary>
    /// Score thresholds for 1 to 6 stars. At 185 points a hit, 1 star takes 23 hits (4255) and 6
    /// stars take 55 hits (10175). FloorToInt of 6549.999 gives 6549, which 36 hits (6660) pass.
    /// </summary>
    int star1Required=Mathf.FloorToInt(4250);
    int star2Required=Mathf.FloorToInt(5400);
    int star3Required=Mathf.FloorToInt(6549.999f);
    int star4Required=Mathf.FloorToInt(7700);
    int star5Required=Mathf.FloorToInt(8850);
    int star6Required=Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);

	private CanvasMenuScript CanvasMenuScript;
	private Coroutine countdown;

    /// <summary>
    /// Index of the current ring's spawn point, 0 to 2; the button that hits it is boxPosition + 1.
    /// </summary>
    int boxPosition;

    private GameObject boxObjectInstance;
    private GameObject candyObjectInstance;

    public static bool clickable;

    // Use this for initialization
	void Start ()
    {
		CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();

		CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_THROW, GlobalConstants.TUTORIAL_THROW);
        GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();

        CanvasMenuScript.RemoveTaskObject();

        Debug.Log(GeneralSettings.AspectMode.ToString());
        if (GeneralSettings.AspectMode == 1)
        {
            ButtonHolder.transform.position = ButtonPos[0].position;
        }
        else
        {
            ButtonHolder.transform.position = ButtonPos[1].position;
        }

        // Defaults to 1, so the tutorial shows until SetNotFirstTime stores 0.
        firstTimeOnLevel = PlayerPrefs.GetInt("BounceTheCandyFirst", 1);
        if (firstTimeOnLevel == 1)
            CanvasMenuScript.ShowTutorial();
 
        currentLevel = 1;
        round = 1;
        timerFloat = 20;
        timerOn = false;
        totalCandies = 0;
        timeAdd=0.5f;
		CanvasMenuScript.SetAddTimeText(timeAdd);

		CanvasMenuScript.SetTimeText(20);
		CanvasMenuScript.SetAddTimeText(timeAdd);
	
        currentScore = 0;
        totalStarsWon = 0;
        coinsEarned = 0;
        GameStarted = false;

        clickable = false;
	}

    public void SetNotFirstTime()
    {
        firstTimeOnLevel = 0;
        PlayerPrefs.SetInt("BounceTheCandyFirst", 0);
        PlayerPrefs.Save();
    }
	
    void FixedUpdate()
    {
        // While running, the timer counts down and turns the time text to colour 1 for the last
        // five seconds. At zero, input is locked, stars and coins are settled and passed to the
        // canvas, and the time-up panel shows unless an achievement display is on.
        if (timerOn)
        {
            if (timerFloat > 0)
            {
                timerFloat -= Time.deltaTime;
				CanvasMenuScript.SetTimeText(timerFloat);
                if (timerFloat <= 5 && timerFloat >= 0)
                    CanvasMenuScript.SetTimeColor(1);
                else
                    CanvasMenuScript.SetTimeColor(0);

            }
            else
            {
				CanvasMenuScript.SetTimeText(0);
                clickable = false;
                timerOn = false;
                CalculateStars();

				CanvasMenuScript.CoinsEarned = coinsEarned;
				CanvasMenuScript.KeysEarned = totalStarsWon;
				CanvasMenuScript.PointsEarned=currentScore;

				if (CanvasMenuScript.isAchiOn) { }

				else
				{
					Debug.Log("achi not on");
				    CanvasMenuScript.ShowTimeUpPanel();
				}
				
			}
		}
		else{
			// While stopped, the time-up panel shows once an achievement display has been shown
			// and then switched off. Clearing achiShown keeps this from repeating every step.
			if(CanvasMenuScript.achiShown && !CanvasMenuScript.isAchiOn){
				Debug.Log("trebalo bi da udje ovde...");
				CanvasMenuScript.achiShown=false;
				CanvasMenuScript.ShowTimeUpPanel();
			}
		}

    }

    /// <summary>
    /// The timer stays off here, so InstantiateLevel leaves clickable false. The countdown
    /// coroutine turns both on when the countdown panel closes.
    /// </summary>
    public void StartTime()
    {
        GameStarted = true;
        currentScore = 0;
	    
		CanvasMenuScript.HidePlayButton();
        
        InstantiateLevel();
        totalStarsWon = 0;

		CanvasMenuScript.SetKeysText(totalStarsWon);
		CanvasMenuScript.SetScoreText(currentScore);
        timerFloat = 20;
		CanvasMenuScript.SetTimeText(timerFloat);

		ShowCountdown();

    }

    /// <summary>
    /// Works as a toggle. A running timer or a countdown still playing stops at once, while a
    /// stopped one restarts only after the menu animation and a fresh countdown.
    /// </summary>
    public void PauseTimer()
    {
        if (GameStarted)
        {
            if (timerOn)
            {
                Debug.Log("Timer On True");
                timerOn = false;
                clickable = false;
            }
            else if (CanvasMenuScript.CountdownPanel.activeSelf)
            {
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

    /// <summary>
    /// Needs at least 1500 total coins. It adds 5 seconds, counts the bonus use and resumes through
    /// a countdown before the coins are taken.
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
    /// Clears every tagged jewel and ring left from the last round before StartTime spawns a new
    /// pair.
    /// </summary>
    public void RestartGame()
    {
        timerOn = false;
        GameStarted = true;
        timerFloat = 20;
		CanvasMenuScript.SetTimeColor(0);

        GameObject[] AllCandies = GameObject.FindGameObjectsWithTag("BounceCandy");
        for (int i = 0; i < AllCandies.Count(); i++)
        {
            Destroy(AllCandies.ElementAt(i));
        }

        GameObject[] AllBoxes = GameObject.FindGameObjectsWithTag("BoxCandy");
        for (int i = 0; i < AllBoxes.Count(); i++)
        {
            Destroy(AllBoxes.ElementAt(i));
        }

        currentLevel = 1;
        StartTime();

    }

    public void BackButton()
    {
        Application.LoadLevel("MainScene");
    }

    public void InstantiateLevel()
    {
        Button1.SetActive(true);
        Button2.SetActive(true);
        Button3.SetActive(true);

       // Random.Range with ints excludes the upper bound, so boxPosition is 0, 1 or 2.
       boxPosition = Random.Range(0, 3);
       boxObjectInstance =  Instantiate(BoxObject, BoxPositions.ElementAt(boxPosition).transform.position, Quaternion.identity);
       // Parents the ring under boxPos1 to boxPos3, the name being the chosen index plus one.
       boxObjectInstance.transform.parent = GameObject.Find("boxPos" + (boxPosition + 1)).transform;
       candyObjectInstance = Instantiate(CandyObject, CandyPos.transform.position, Quaternion.identity);
        candyObjectInstance.transform.parent = GameObject.Find("candyPos").transform;
        // Input is turned back on only while the timer runs; otherwise the countdown coroutine
        // does it.
        if (timerOn)
        {
            clickable = true;
        }

    }

    /// <summary>
    /// Input stays locked from here until DestroyBox1 spawns the next pair. A hit needs the button
    /// number to equal boxPosition + 1, for example a ring at index 2 and button 3. A hit plays
    /// BounceN and adds timeAdd (0.5 s) and 185 points. A miss plays MissN, vibrates and adds 1 to
    /// the achievement count.
    /// </summary>
    public void Bounce(int button)
    {
        clickable = false;
        if (button == boxPosition + 1)
        {
            if (!candyObjectInstance.GetComponent<Animation>().isPlaying)
                candyObjectInstance.GetComponent<Animation>().Play("Bounce" + button);
            timerFloat += timeAdd;
			CanvasMenuScript.AnimateAddTime();
            AddScore();
            // The clean-up chain starts only while an object tagged BoxCandy exists.
            if (GameObject.FindGameObjectsWithTag("BoxCandy").Count() != 0)
            {
                StartCoroutine(DestroyBox("Bounce" + button));
            }

        }
        else
        {
            if (!candyObjectInstance.GetComponent<Animation>().isPlaying)
                candyObjectInstance.GetComponent<Animation>().Play("Miss" + button);
            if (GameObject.FindGameObjectsWithTag("BoxCandy").Count() != 0)
            {
                StartCoroutine(DestroyBox("Miss" + button));
            }
            SoundManager.Vibrate();
            GeneralSettingsScript.AddToAchiNumber(1);

        }
    }

   
	/// <summary>
	/// Opens the tutorial only before the game starts or while the canvas allows it. PauseTimer
	/// stops a running timer.
	/// </summary>
	public void ShowTutorial(){
        if (CanvasMenuScript.infoClickable || !GameStarted)
        {
    		clickable = false;
            PauseTimer();
    		CanvasMenuScript.ShowTutorial();
        }
	}

	public void CloseTutorial(){
		CanvasMenuScript.CloseTutorial();
		clickable=true;
        if (GameStarted)
        {
            ShowCountdown();
        }
		
	}

    /// <summary>
    /// Recomputes the star count after each hit, using the same thresholds as CalculateStars, so
    /// the keys text stays current during play.
    /// </summary>
    public void AddScore()
    {
        currentScore += GlobalConstants.BOUNCE_CANDY_POINTS;
		CanvasMenuScript.SetScoreText(currentScore);
        if (currentScore >= star6Required)
            totalStarsWon = 6;
        else if (currentScore >= star5Required)
            totalStarsWon = 5;
        else if (currentScore >= star4Required)
            totalStarsWon = 4;
        else if (currentScore >= star3Required)
            totalStarsWon = 3;
        else if (currentScore >= star2Required)
            totalStarsWon = 2;
        else if (currentScore >= star1Required)
            totalStarsWon = 1;
        else
            totalStarsWon = 0;

		CanvasMenuScript.SetKeysText(totalStarsWon);
    }

    public void CalculateStars()
    {
        if (currentScore >= star6Required)
            totalStarsWon = 6;
        else if (currentScore >= star5Required)
            totalStarsWon = 5;
        else if (currentScore >= star4Required)
            totalStarsWon = 4;
        else if (currentScore >= star3Required)
            totalStarsWon = 3;
        else if (currentScore >= star2Required)
            totalStarsWon = 2;
        else if (currentScore >= star1Required)
            totalStarsWon = 1;
        else
            totalStarsWon = 0;

        // 100 coins per star, so 3 stars give 300 coins.
        coinsEarned = totalStarsWon * 100;
    }


    /// <summary>
    /// Locks input. CountdownIenum turns the timer and input back on after the countdown animation
    /// length.
    /// </summary>
    public void ShowCountdown()
    {
        clickable = false;

        CanvasMenuScript.ShowCountdown();

		countdown = StartCoroutine(CountdownIenum(CanvasMenuScript.CountdownAnimationLength,CanvasMenuScript.CountdownPanel));

    }

    IEnumerator CountdownIenum(float time, GameObject objectDisable)
    {
        yield return new WaitForSeconds(time);

		CanvasMenuScript.CloseCountdown();

        timerOn = true;
        clickable = true;
    }

    /// <summary>
    /// Waits out the named jewel clip, then plays the ring's boxOut clip. DestroyBox1 waits that
    /// clip out, destroys both objects and spawns the next pair.
    /// </summary>
    IEnumerator DestroyBox(string animation)
    {
        yield return new WaitForSeconds(candyObjectInstance.GetComponent<Animation>().GetClip(animation).length);
        boxObjectInstance.GetComponent<Animation>().Play("boxOut");
        StartCoroutine(DestroyBox1());
    }

    IEnumerator DestroyBox1()
    {
        yield return new WaitForSeconds(boxObjectInstance.GetComponent<Animation>().GetClip("boxOut").length);
        Destroy(boxObjectInstance);
        Destroy(candyObjectInstance);
        InstantiateLevel();
    }

    /// <summary>
    /// Waits for the menu animation before counting down again.
    /// </summary>
    IEnumerator Unpause()
    {
        yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
        ShowCountdown();
    }

    public static bool hit = true;
}
