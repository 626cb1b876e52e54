/*
 * Runs a timed tapping mini-game. Start builds grids of candy positions and resets the static
 * score, level and timer state. StartTime spawns the layout for currentLevel and starts a
 * countdown; when the countdown coroutine finishes it sets timerOn. FixedUpdate then drains the
 * clock, and at zero it converts the score into stars and coins and hands them to CanvasMenuScript
 * for the time-up panel. Pausing, the tutorial and bonus time all restart play through
 * ShowCountdown, so the clock only resumes after the countdown animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TapTheCandyScript : MonoBehaviour {

	private GeneralSettings GeneralSettingsScript;



	//Sve za igru

	public GameObject[] Candies;

	private GameObject CandyHolder;

	private bool GameStarted;

	//Level dizajn
	private int firstTimeOnLevel;

	/// <summary>
	/// Each array lists candy spawn points on a grid with 1.6-unit spacing centred on the origin.
	/// L1 is 2x2, L4 is 3x3, L7 is 7x2 and L9 is 4x4.
	/// </summary>
	Vector2[] L1, L2, L3, L4, L5, L6, L7, L8, L9;
	List<Vector2[]> LevelMaps;


	//Level sistem
	public static int currentLevel, round;

	//Timer
	float timerFloat;
	public static bool timerOn;
	public static int totalCandies;
	public static int coinsEarned;
	public float timeAdd;
	/// <summary>
	/// Score thresholds for one to six stars, roughly 2000, 3600, 5200, 6800, 8400 and 10000
	/// points. AddScore and CalculateStars test them from the highest down.
	/// </summary>
	private int star1Required = Mathf.FloorToInt(2000 * 1);
	private int star2Required = Mathf.FloorToInt(2000 * 1.8f);
	private int star3Required = Mathf.FloorToInt(2000 * 2.6f);
	private int star4Required = Mathf.FloorToInt(2000 * 3.4f);
	private int star5Required = Mathf.FloorToInt(2000 * 4.2f);
	private int star6Required = Mathf.FloorToInt(2000 * 5);

	//Score bodovanog
	public static int currentScore;

	//Stars system
	private bool TokenUsed;
	public static int totalStarsWon;

	private CanvasMenuScript CanvasMenuScript;
	private Coroutine countdown;

	// Use this for initialization
	void Start () 
	{
		CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
		CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_BREAK, GlobalConstants.TUTORIAL_BREAK);
		GeneralSettingsScript = GameObject.Find ("GeneralSettings").GetComponent<GeneralSettings> ();
		CanvasMenuScript.RemoveTaskObject ();
		// A stored value of 1, or no key at all, means the tutorial has not been dismissed yet.
		// SetNotFirstTime writes 0 so the tutorial is not shown automatically again.
		firstTimeOnLevel = PlayerPrefs.GetInt ("BreakTheCandyFirst", 1);
		if(firstTimeOnLevel == 1)
		{
			CanvasMenuScript.ShowTutorial ();
		}

		CandyHolder = GameObject.Find ("CandyHolder");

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
		L2[1] = new Vector2(0, 0.8f);
		L2[2] = new Vector2(1.6f, 0.8f);
		L2[3] = new Vector2(-1.6f, -0.8f);
		L2[4] = new Vector2(0, -0.8f);
		L2[5] = new Vector2(1.6f, -0.8f);

		L3[0] = new Vector2(-2.4f, 0.8f);  //
		L3[1] = new Vector2(-.8f, 0.8f);   //1st row
		L3[2] = new Vector2(.8f, 0.8f);    //
		L3[3] = new Vector2(2.4f, 0.8f);   //
		L3[4] = new Vector2(-2.4f, -0.8f);  //
		L3[5] = new Vector2(-.8f, -0.8f);   //2nd row
		L3[6] = new Vector2(.8f, -0.8f);    //
		L3[7] = new Vector2(2.4f, -0.8f);   //

		L4[0] = new Vector2(-1.6f, 1.6f);   //
		L4[1] = new Vector2(0, 1.6f);       //1st row
		L4[2] = new Vector2(1.6f, 1.6f);    //
		L4[3] = new Vector2(-1.6f, 0);      //
		L4[4] = new Vector2(0, 0);          //2nd row
		L4[5] = new Vector2(1.6f, 0);       //
		L4[6] = new Vector2(-1.6f, -1.6f);  //
		L4[7] = new Vector2(0, -1.6f);      //3rd row
		L4[8] = new Vector2(1.6f, -1.6f);   //

		L5[0] = new Vector2(-3.2f, 0.8f);   //
		L5[1] = new Vector2(-1.6f, 0.8f);   //1st row
		L5[2] = new Vector2(0, 0.8f);       //
		L5[3] = new Vector2(1.6f, 0.8f);    //
		L5[4] = new Vector2(3.2f, 0.8f);   //
		L5[5] = new Vector2(-3.2f, -0.8f);  //
		L5[6] = new Vector2(-1.6f, -0.8f);  //2nd row
		L5[7] = new Vector2(0, -0.8f);      //
		L5[8] = new Vector2(1.6f, -0.8f);   //
		L5[9] = new Vector2(3.2f, -0.8f);   //

		L6[0] = new Vector2(-2.4f, 1.6f);   //
		L6[1] = new Vector2(-.8f, 1.6f);    //1st row
		L6[2] = new Vector2(.8f, 1.6f);     //
		L6[3] = new Vector2(2.4f, 1.6f);    //
		L6[4] = new Vector2(-2.4f, 0);      //
		L6[5] = new Vector2(-.8f, 0);       //2nd row 
		L6[6] = new Vector2(.8f, 0);        //
		L6[7] = new Vector2(2.4f, 0);       //
		L6[8] = new Vector2(-2.4f, -1.6f);  //
		L6[9] = new Vector2(-.8f, -1.6f);   //3rd row
		L6[10] = new Vector2(.8f, -1.6f);   //
		L6[11] = new Vector2(2.4f, -1.6f);  //

		L7[0] = new Vector2(-4.8f, 0.8f);   //
		L7[1] = new Vector2(-3.2f, 0.8f);   //
		L7[2] = new Vector2(-1.6f, 0.8f);   //1st row
		L7[3] = new Vector2(0, 0.8f);       //
		L7[4] = new Vector2(1.6f, 0.8f);    //
		L7[5] = new Vector2(3.2f, 0.8f);    //
		L7[6] = new Vector2(4.8f, 0.8f);    //
		L7[7] = new Vector2(-4.8f, -0.8f);  //
		L7[8] = new Vector2(-3.2f, -0.8f);  //2nd row
		L7[9] = new Vector2(-1.6f, -0.8f);  //
		L7[10] = new Vector2(0, -0.8f);     //
		L7[11] = new Vector2(1.6f, -0.8f);  //
		L7[12] = new Vector2(3.2f, -0.8f);  //
		L7[13] = new Vector2(4.8f, -0.8f);  //

		L8[0] = new Vector2(-3.2f, 1.6f);   //
		L8[1] = new Vector2(-1.6f, 1.6f);   //
		L8[2] = new Vector2(0, 1.6f);       //1st row
		L8[3] = new Vector2(1.6f, 1.6f);    //
		L8[4] = new Vector2(3.2f, 1.6f);    //
		L8[5] = new Vector2(-3.2f, 0);      //
		L8[6] = new Vector2(-1.6f, 0);      //
		L8[7] = new Vector2(0, 0);          //2nd row
		L8[8] = new Vector2(1.6f, 0);       //
		L8[9] = new Vector2(3.2f, 0);       //
		L8[10] = new Vector2(-3.2f, -1.6f); //
		L8[11] = new Vector2(-1.6f, -1.6f); //
		L8[12] = new Vector2(0, -1.6f);     //3rd row
		L8[13] = new Vector2(1.6f, -1.6f);  //
		L8[14] = new Vector2(3.2f, -1.6f);  //

		L9[0] = new Vector2(-2.4f, 2.4f);   //    
		L9[1] = new Vector2(-.8f, 2.4f);    //
		L9[2] = new Vector2(.8f, 2.4f);     //1st row
		L9[3] = new Vector2(2.4f, 2.4f);    //
		L9[4] = new Vector2(-2.4f, 0.8f);   //
		L9[5] = new Vector2(-.8f, 0.8f);    //
		L9[6] = new Vector2(.8f, 0.8f);     //2nd row
		L9[7] = new Vector2(2.4f, 0.8f);    //
		L9[8] = new Vector2(-2.4f, -0.8f);  //
		L9[9] = new Vector2(-.8f, -0.8f);   //
		L9[10] = new Vector2(.8f, -0.8f);   //3rd row
		L9[11] = new Vector2(2.4f, -0.8f);  //
		L9[12] = new Vector2(-2.4f, -2.4f); //
		L9[13] = new Vector2(-.8f, -2.4f);  //4th row
		L9[14] = new Vector2(.8f, -2.4f);   //
		L9[15] = new Vector2(2.4f, -2.4f);  //

		// LevelMaps is indexed by currentInLevel - 1 (0 to 7) in InstantiateLevel. Its order has
		// to match the candy counts in that method's switch cases.
		LevelMaps = new List<Vector2[]>();
		LevelMaps.Add (L1);
		LevelMaps.Add (L2);
		LevelMaps.Add (L3);
		LevelMaps.Add (L4);
		LevelMaps.Add (L5);
		LevelMaps.Add (L6);
		LevelMaps.Add (L7);
		LevelMaps.Add (L8);

		// Resets the static game state; the clock starts at 20 seconds and is not running until a
		// countdown completes.
		currentLevel = 1;
		round = 1;
		timerFloat = 20;
		timerOn = false;
		totalCandies = 0;
		timeAdd = 1f;
		CanvasMenuScript.SetAddTimeText (timeAdd);
		CanvasMenuScript.SetTimeText (timerFloat);
		currentScore = 0;
		totalStarsWon = 0;
		coinsEarned = 0;
		GameStarted = false;
	}

	void Awake () {
	}

	public void SetNotFirstTime()
	{
		firstTimeOnLevel = 0;
		PlayerPrefs.SetInt ("BreakTheCandyFirst", 0);
		PlayerPrefs.Save ();
	}

	// Update is called once per frame
	void FixedUpdate () 
	{
		// Time.deltaTime inside FixedUpdate is the fixed step, so the clock loses one step per
		// physics tick while timerOn is set.
		if (timerOn) 
		{
			if (timerFloat > 0) 
			{
				timerFloat -= Time.deltaTime;
				CanvasMenuScript.SetTimeText (timerFloat);
				// The time text switches to colour 1 for the last five seconds and uses colour 0
				// otherwise.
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
				// The time is up. Clearing timerOn first makes this branch run only once, and the
				// stars and coins are computed before they are copied to the canvas.
				CanvasMenuScript.SetTimeText(0);

				timerOn = false;
				CalculateStars ();

				CanvasMenuScript.CoinsEarned = coinsEarned;
				CanvasMenuScript.KeysEarned = totalStarsWon;
				CanvasMenuScript.PointsEarned = currentScore;

				// While an achievement is on screen the time-up panel is held back. The else
				// branch below shows it later.
				if(CanvasMenuScript.isAchiOn == false)
				{
					Debug.Log("nije achi on");
					CanvasMenuScript.ShowTimeUpPanel();
				}
			}
		}
		else
		{
			// This runs on every tick while the clock is stopped. It shows the deferred time-up
			// panel once the achievement that was shown has closed, and resets achiShown so the
			// panel appears only once.
			if(CanvasMenuScript.achiShown)
			{
				if(CanvasMenuScript.isAchiOn == false)
				{
					Debug.Log("trebalo bi da udje ovde...");
					CanvasMenuScript.achiShown = false;
					CanvasMenuScript.ShowTimeUpPanel();
				}
			}
		}

	}

	public void StartTime()
	{
		// Spawns the level before the clock is set to 20 seconds. InstantiateLevel adds timeAdd
		// for levels above 1, so that bonus is overwritten here.
		GameStarted = true;
		TokenUsed = false;
		currentScore = 0;
		CanvasMenuScript.HidePlayButton ();
		InstantiateLevel(currentLevel);
		totalStarsWon = 0;
		CanvasMenuScript.SetKeysText(totalStarsWon);
		CanvasMenuScript.SetScoreText(currentScore);
		timerFloat = 20;
		CanvasMenuScript.SetTimeText(timerFloat);

		ShowCountdown ();
	}

	public void PauseTimer()
	{
		// Acts as a toggle with three states. A running clock is stopped, and a visible countdown
		// is cancelled and hidden. Otherwise the game is treated as paused, so it waits for the
		// menu animation and then starts a new countdown.
		if (GameStarted) 
		{
			if(timerOn)
			{
				Debug.Log("Timer On True");
				timerOn = false;
			}
			else if (CanvasMenuScript.CountdownPanel.activeSelf)
			{
				// countdown holds the coroutine started by the latest ShowCountdown, so only that
				// countdown is stopped.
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

	public void UseToken()
	{
		// Buying bonus time adds 5 seconds and then runs a full countdown before the clock
		// restarts. Coins are checked against the constant before SubCoinsForBonusTime removes
		// them.
		if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) 
		{
			timerFloat += 5;
			CanvasMenuScript.BonusTimeUsed++;
			CanvasMenuScript.ShowGameplayPanel();
			ShowCountdown();
			GeneralSettingsScript.SubCoinsForBonusTime ();
		}
	}

	public void RestartGame()
	{
		timerOn = false;
		GameStarted = true;
		CanvasMenuScript.SetTimeColor(0);

		// Removes every candy on the field by tag so the new layout does not overlap the old one.
		// Then it restarts from level 1.
		GameObject[] candies = GameObject.FindGameObjectsWithTag ("BreakCandy");
		for (int i = 0; i < candies.Count(); i++) 
		{
			Destroy (candies.ElementAt (i));
		}
		currentLevel = 1;
		StartTime ();
	}

	public void BackButton()
	{
		Application.LoadLevel ("MainScene");
	}

	public void InstantiateLevel(int cl)
	{
		// Levels cycle through the eight maps while round rises every eight levels. For example,
		// cl = 10 gives currentInLevel (9 % 8) + 1 = 2 and round 2, so 5 one-tap and 1 three-tap
		// candies fill the six points of L2. cl = 17 gives map 1 in round 3, and every level above
		// 24 stays in round 3.
		int currentInLevel = ((cl - 1) % 8) + 1;

		if (cl <= 8) {
			round = 1;
		} else if (cl > 8 && cl <= 16) {
			round = 2;
		} else {
			round = 3;
		}

		// Each level after the first extends the remaining time by timeAdd, which is 1 second as
		// set in Start.
		if(cl > 1)
		{
			timerFloat += timeAdd;
			CanvasMenuScript.AnimateAddTime();
		}

		// One-tap jewels are Candies[0], two-tap jewels Candies[1] and three-tap jewels Candies[2].
		int oneTapCandies = 0, twoTapCandies = 0, threeTapCandies = 0;

		if (round == 1 ) 
		{
			switch (currentInLevel) {
				case 1:
					oneTapCandies = 4;
					twoTapCandies = 0;
					threeTapCandies = 0;
					break;
				case 2:
					oneTapCandies = 6;
					twoTapCandies = 0;
					threeTapCandies = 0;
					break;
				case 3:
					oneTapCandies = 8;
					twoTapCandies = 0;
					threeTapCandies = 0;
					break;
				case 4:
					oneTapCandies = 8;
					twoTapCandies = 1;
					threeTapCandies = 0;
					break;
				case 5:
					oneTapCandies = 9;
					twoTapCandies = 1;
					threeTapCandies = 0;
					break;
				case 6:
					oneTapCandies = 10;
					twoTapCandies = 2;
					threeTapCandies = 0;
					break;
				case 7:
					oneTapCandies = 11;
					twoTapCandies = 3;
					threeTapCandies = 0;
					break;
				case 8:
					oneTapCandies = 12;
					twoTapCandies = 3;
					threeTapCandies = 0;
					break;
			}
		} 
		else if(round == 2)
		{
			switch (currentInLevel) {
			case 1:
				oneTapCandies = 3;
				twoTapCandies = 0;
				threeTapCandies = 1;
				break;
			case 2:
				oneTapCandies = 5;
				twoTapCandies = 0;
				threeTapCandies = 1;
				break;
			case 3:
				oneTapCandies = 6;
				twoTapCandies = 0;
				threeTapCandies = 2;
				break;
			case 4:
				oneTapCandies = 7;
				twoTapCandies = 0;
				threeTapCandies = 2;
				break;
			case 5:
				oneTapCandies = 7;
				twoTapCandies = 0;
				threeTapCandies = 3;
				break;
			case 6:
				oneTapCandies = 9;
				twoTapCandies = 0;
				threeTapCandies = 3;
				break;
			case 7:
				oneTapCandies = 10;
				twoTapCandies = 0;
				threeTapCandies = 4;
				break;
			case 8:
				oneTapCandies = 11;
				twoTapCandies = 0;
				threeTapCandies = 4;
				break;
			}
		}
		else
		{
			switch (currentInLevel) {
			case 1:
				oneTapCandies = 3;
				twoTapCandies = 0;
				threeTapCandies = 1;
				break;
			case 2:
				oneTapCandies = 5;
				twoTapCandies = 1;
				threeTapCandies = 0;
				break;
			case 3:
				oneTapCandies = 6;
				twoTapCandies = 1;
				threeTapCandies = 1;
				break;
			case 4:
				oneTapCandies = 6;
				twoTapCandies = 2;
				threeTapCandies = 1;
				break;
			case 5:
				oneTapCandies = 6;
				twoTapCandies = 2;
				threeTapCandies = 2;
				break;
			case 6:
				oneTapCandies = 7;
				twoTapCandies = 3;
				threeTapCandies = 2;
				break;
			case 7:
				oneTapCandies = 8;
				twoTapCandies = 3;
				threeTapCandies = 3;
				break;
			case 8:
				oneTapCandies = 8;
				twoTapCandies = 4;
				threeTapCandies = 3;
				break;
			}
		}

		// In every round the three counts for a map add up to that map's number of positions: 4,
		// 6, 8, 9, 10, 12, 14 and 15. Every point is therefore filled.
		totalCandies = oneTapCandies + twoTapCandies + threeTapCandies;


		Vector2[] levelPositions = LevelMaps [currentInLevel -1];
		// The positions are copied to a list and each chosen point is removed, so no two candies
		// share a spot. One-tap candies are placed first, then two-tap candies, then three-tap
		// candies.
		List<Vector2> newList = levelPositions.ToList ();
		for (int i = 0; i < oneTapCandies; i++) {
			int randForInstantiate = Random.Range(0, newList.Count);
			GameObject obj = Instantiate (Candies [0], new Vector3(newList.ElementAt(randForInstantiate).x, newList.ElementAt(randForInstantiate).y, 0), Quaternion.identity);
			obj.transform.parent = CandyHolder.transform;
			obj.name = "CandyOne" + i;
			newList.RemoveAt(randForInstantiate);
		}

		for (int i = 0; i < twoTapCandies; i++) {
			int randForInstantiate = Random.Range(0, newList.Count);
			GameObject obj = Instantiate (Candies [1], new Vector3(newList.ElementAt(randForInstantiate).x, newList.ElementAt(randForInstantiate).y, 0), Quaternion.identity);
			obj.transform.parent = CandyHolder.transform;
			obj.name = "CandyTwo" + i;
			newList.RemoveAt(randForInstantiate);
		}

		for (int i = 0; i < threeTapCandies; i++) {
			int randForInstantiate = Random.Range(0, newList.Count);
			GameObject obj = Instantiate (Candies [2], new Vector3(newList.ElementAt(randForInstantiate).x, newList.ElementAt(randForInstantiate).y, 0), Quaternion.identity);
			obj.transform.parent = CandyHolder.transform;
			obj.name = "CandyThree" + i;
			newList.RemoveAt(randForInstantiate);
		}
	}

	public void ShowTutorial()
	{
		// The info button works during play only when the canvas allows it, and at any time before
		// the first start.
		if (CanvasMenuScript.infoClickable || (GameStarted == false)) {
			PauseTimer ();
			CanvasMenuScript.ShowTutorial ();
		}
	}

	public void CloseTutorial()
	{
		CanvasMenuScript.CloseTutorial ();
		if (GameStarted) {
			// Play resumes through a countdown, because PauseTimer left the clock stopped.
			ShowCountdown ();
		}
	}

	public void AddScore()
	{
		// Each call adds a fixed number of points and updates the star count shown in the keys
		// text straight away.
		currentScore += GlobalConstants.BREAK_CANDY_POINTS;
		CanvasMenuScript.SetScoreText (currentScore);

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
		CanvasMenuScript.SetKeysText (totalStarsWon);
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
		// Each star is worth 100 coins. For example, a score between the three-star and four-star
		// thresholds gives 3 stars and 300 coins.
		coinsEarned = totalStarsWon * 100;
	}
	#region Countdown
	public void ShowCountdown()
	{
		CanvasMenuScript.ShowCountdown ();

		// The handle is kept so PauseTimer can cancel this countdown part-way through.
		countdown = StartCoroutine (CountdownIenum (CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));

	}

	IEnumerator CountdownIenum(float time, GameObject objectDisable)
	{
		// Waits for the countdown animation length passed in from the canvas, then hides the
		// countdown and starts the clock. The objectDisable argument is not read.
		yield return new WaitForSeconds (time);
		CanvasMenuScript.CloseCountdown ();	
		timerOn = true;
	}
	#endregion

	IEnumerator Unpause()
	{
		// Waits for the menu close animation before starting the countdown, so the two animations
		// do not overlap.
		yield return new WaitForSeconds (CanvasMenuScript.MenuOpenAnimationLength);
		ShowCountdown();
	}
}
