/*
 * Runs a timed find-the-jewel round. Start builds a pool of 16 inactive jewel objects and collects
 * the nine position maps. StartTime resets the score and calls InstantiateLevel to lay out target
 * and decoy jewels, then ShowCountdown starts a coroutine that switches on timerOn and clickable
 * once the countdown animation ends. FixedUpdate drains the 20-second timer and, at zero, turns
 * the score into stars and coins and hands them to CanvasMenuScript. Unpausing, closing the
 * tutorial and buying bonus time all go through ShowCountdown, so the timer only resumes when a
 * countdown completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class WrapTheCandyScript : MonoBehaviour {
	private GeneralSettings GeneralSettingsScript;

	/// <summary>
	/// Star thresholds rise by 1400 points from 3000 to 8600, and the sixth comes from
	/// GlobalConstants. At 80 points per AddScore call, the first star needs 38 calls (38 × 80 =
	/// 3040).
	/// </summary>
	int star1Required = Mathf.FloorToInt(3000);
	int star2Required = Mathf.FloorToInt(4400);
	int star3Required = Mathf.FloorToInt(5800);
	int star4Required = Mathf.FloorToInt(7200);
	int star5Required = Mathf.FloorToInt(8600);
	int star6Required = Mathf.FloorToInt(GlobalConstants.POINTS_FOR_SIX_STARS);
	
	public Image CandyForTask;
	/// <summary>
	/// CandyStyles is read in pairs (0–1, 2–3, 4–5, 6–7). Each pair is shown on the task image as
	/// one WrapStyles sprite, and the switches below cover indices 0 to 7.
	/// </summary>
	public Sprite[] CandyStyles;
	public Sprite[] WrapStyles;
	
	public GameObject candyForInstance;
	int spriteIndexForSearch;
	/// <summary>
	/// Set true only when the target pair is 2–3. It is reset in Start and rewritten on every
	/// level.
	/// </summary>
	public static bool isDiamondForAchi;

/// <summary>
/// How many jewels of the target pair a level places. All other map positions get other styles.
/// </summary>
public int candyForSearchNumber;
	

	private bool GameStarted;
	private int firstTimeOnLevel;
	/// <summary>
	/// Key for the first-visit flag. It reads as 1 until SetNotFirstTime stores 0, so the tutorial
	/// opens on every Start until then.
	/// </summary>
	private string PPname = "WrapTheCandyFirst";
	
	public static int currentLevel;
	public static int round;
	
	/// <summary>
	/// Seconds left in the round. timeAdd is the extra second granted when each level after the
	/// first is built.
	/// </summary>
	private float timerFloat;
	public static bool timerOn;
	private float timeAdd;

	public static int currentScore;
	private bool TokenUsed;
	public static int totalStarsWon;
	public static bool clickable;

public static int totalCandies;
	public static int coinsEarned;

	/// <summary>
	/// One array of spawn positions per level map. InstantiateLevel picks a map by cycling
	/// currentLevel through nine.
	/// </summary>
	public Transform[] L1, L2, L3, L4, L5, L6, L7, L8, L9;
	private List<Transform[]> LevelMaps;
	/// <summary>
	/// A fixed pool of jewels reused on every level. A map with more than 16 positions would push
	/// its index past the end of the pool.
	/// </summary>
	private List<GameObject> InstantiatedObjectList;

	private CanvasMenuScript CanvasMenuScript;
	private Coroutine countdown;

	void Start() {
		isDiamondForAchi = false;

		CanvasMenuScript = GameObject.Find("Canvas").GetComponent<CanvasMenuScript>();
		CanvasMenuScript.SetTutorialText(GlobalConstants.TITLE_FIND, GlobalConstants.TUTORIAL_FIND);

		GeneralSettingsScript = GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>();

		firstTimeOnLevel = PlayerPrefs.GetInt (PPname, 1);
		if (firstTimeOnLevel == 1) {
			CanvasMenuScript.ShowTutorial();
		}

		/*current level*/
		currentLevel = 1;
		round = 1;

		/*timer settings*/
		timerFloat = 20;
		timerOn = false;
		timeAdd = 1f;
		CanvasMenuScript.SetAddTimeText (timeAdd);

		CanvasMenuScript.SetTimeText(timerFloat);

		currentScore = 0;
		totalStarsWon = 0;
		coinsEarned = 0;
		GameStarted = false;

		TokenUsed = false;
		clickable = false;

		LevelMaps = new List<Transform[]>();
		LevelMaps.Add(L1);
		LevelMaps.Add(L2);
		LevelMaps.Add(L3);
		LevelMaps.Add(L4);
		LevelMaps.Add(L5);
		LevelMaps.Add(L6);
		LevelMaps.Add(L7);
		LevelMaps.Add(L8);
		LevelMaps.Add(L9);

		InstantiatedObjectList = new List<GameObject> ();

		for (int j = 0; j < 16; j++) {
			GameObject tempCandy = Instantiate(candyForInstance);
			tempCandy.name = "Jewel_" + j;
			InstantiatedObjectList.Add(tempCandy);
			tempCandy.SetActive(false);
		}
	}

	void FixedUpdate () {
		if (timerOn) {
			// Counts down on each physics step. The else branch runs once per round because it
			// clears timerOn.
			if (timerFloat > 0) {
				timerFloat -= Time.deltaTime;
				CanvasMenuScript.SetTimeText(timerFloat);
				// The last five seconds switch the timer to color 1.
				if (timerFloat <= 5f && timerFloat >= 0) {
					CanvasMenuScript.SetTimeColor(1);
				} else {
					CanvasMenuScript.SetTimeColor(0);
				}
			} else {
				CanvasMenuScript.SetTimeText(0);
				clickable = false;
				timerOn = false;
				CalculateStars();
				CanvasMenuScript.CoinsEarned = coinsEarned;
				CanvasMenuScript.KeysEarned = totalStarsWon;
				CanvasMenuScript.PointsEarned = currentScore;
				// While an achievement popup is up, the time-up panel waits. The else-if below
				// shows it once achiShown is set and isAchiOn has cleared.
				if (!CanvasMenuScript.isAchiOn) {
					CanvasMenuScript.ShowTimeUpPanel ();
				}
			}
		} else if (CanvasMenuScript.achiShown && !CanvasMenuScript.isAchiOn) {
			CanvasMenuScript.achiShown = false;
			CanvasMenuScript.ShowTimeUpPanel ();
		}
	}

	public void SetNotFirstTime () {
		firstTimeOnLevel = 0;
		PlayerPrefs.SetInt (PPname, 0);
		// Save writes the flag to disk now rather than waiting for application quit.
		PlayerPrefs.Save ();
	}

	public void StartTime () {
		GameStarted = true;

		/*levels set up*/
		TokenUsed = false;
		currentScore = 0;
		totalStarsWon = 0;
		CanvasMenuScript.SetKeysText (totalStarsWon);

		CanvasMenuScript.HidePlayButton();

		// The level is laid out before the countdown starts. InstantiateLevel only opens input if
		// timerOn is already true.
		InstantiateLevel();

		/*score*/
		CanvasMenuScript.SetScoreText(currentScore);

		/*timer configuration*/
		timerFloat = 20;
		// This runs after InstantiateLevel, so any time bonus it added is replaced by the full 20
		// seconds.
		CanvasMenuScript.SetTimeText(timerFloat);

		ShowCountdown();
	}

	/// <summary>
	/// Acts as a toggle: a running timer or a countdown still playing stops at once, a stopped one
	/// restarts only after the menu animation and a fresh countdown.
	/// </summary>
	public void PauseTimer () {
		if (GameStarted) {
			if (timerOn) {
				timerOn = false;
				clickable = false;
			} else if (CanvasMenuScript.CountdownPanel.activeSelf) {
				// Stopping the coroutine means timerOn never turns on, so the next call takes the
				// Unpause branch.
				StopCoroutine (countdown);
				CanvasMenuScript.CountdownPanel.SetActive (false);
			} else {
				StartCoroutine (Unpause ());
			}
		}
	}

	/// <summary>
	/// Without enough coins nothing happens.
	/// </summary>
	public void UseToken () {
		if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) {
			// Five seconds are added to whatever time remains. The coins are subtracted only after
			// the new countdown has been started.
			timerFloat += 5;
			CanvasMenuScript.BonusTimeUsed++;
			CanvasMenuScript.ShowGameplayPanel();
			ShowCountdown();
			GeneralSettingsScript.SubCoinsForBonusTime();
		}
	}

	public void RestartGame () {
		timerOn = false;
		GameStarted = true;
		CanvasMenuScript.SetTimeColor(0);

		/*Stop the shine of every instantiated item and disable it*/
		for (int i = 0; i < InstantiatedObjectList.Count; i++) {
			InstantiatedObjectList.ElementAt(i).transform.Find("JewelShine").GetComponent<JewelShineScript>().StopShine();
			InstantiatedObjectList.ElementAt(i).SetActive(false);
		}
		
		// The level resets to 1 so the restart begins in round 1.
		currentLevel = 1;
		StartTime();

	}

	public void InstantiateLevel () {

		for (int i = 0; i < InstantiatedObjectList.Count; i++) {
			InstantiatedObjectList.ElementAt(i).transform.Find("JewelShine").GetComponent<JewelShineScript>().StopShine();
			InstantiatedObjectList.ElementAt(i).SetActive(false);
			InstantiatedObjectList.ElementAt(i).GetComponent<WrapCandyClass>().clickedOnCandy = false;
		}

		/*set the actual level*/
		int level = ((currentLevel - 1) % 9) + 1;
		if (currentLevel <= 9) {
			round = 1;
		} else if (currentLevel > 9 && currentLevel <= 18) {
			round = 2;
		} else {
			round = 3;
		}

		if (currentLevel > 1) {
			timerFloat += timeAdd;
			CanvasMenuScript.AnimateAddTime ();
		}
		
		/*style selection of candies*/
		spriteIndexForSearch = Random.Range(0, CandyStyles.Count());

		candyForSearchNumber = 0;
		// Target counts depend on round and level, again exclusive at the top. For example,
		// Range(1, 3) gives 1 or 2, and round 3 level 9 gives 6 to 9.
		if (round == 1) {
			switch (level) {
			case 1:
				candyForSearchNumber = Random.Range(1, 3);
				break;
			case 2:
				candyForSearchNumber = Random.Range(2, 4);
				break;
			case 3:
				candyForSearchNumber = Random.Range(3, 5);
				break;
			case 4:
				candyForSearchNumber = Random.Range(3, 5);
				break;
			case 5:
				candyForSearchNumber = Random.Range(3, 5);
				break;
			case 6:
				candyForSearchNumber = Random.Range(3, 5);
				break;
			case 7:
				candyForSearchNumber = Random.Range(3, 6);
				break;
			case 8:
				candyForSearchNumber = Random.Range(3, 6);
				break;
			case 9:
				candyForSearchNumber = Random.Range(3, 6);
				break;
			}
		} else if (round == 2) {
			switch (level) {
			case 1:
				candyForSearchNumber = 2;
				break;
			case 2:
				candyForSearchNumber = Random.Range(3, 5);
				break;
			case 3:
				candyForSearchNumber = Random.Range(4, 6);
				break;
			case 4:
				candyForSearchNumber = Random.Range(4, 6);
				break;
			case 5:
				candyForSearchNumber = Random.Range(4, 7);
				break;
			case 6:
				candyForSearchNumber = Random.Range(4, 7);
				break;
			case 7:
				candyForSearchNumber = Random.Range(5, 8);
				break;
			case 8:
				candyForSearchNumber = Random.Range(5, 8);
				break;
			case 9:
				candyForSearchNumber = Random.Range(5, 8);
				break;
			}
		} else {
			switch (level) {
			case 1:
				candyForSearchNumber = Random.Range(2, 4);
				break;
			case 2:
				candyForSearchNumber = Random.Range(3, 6);
				break;
			case 3:
				candyForSearchNumber = Random.Range(4, 7);
				break;
			case 4:
				candyForSearchNumber = Random.Range(4, 7);
				break;
			case 5:
				candyForSearchNumber = Random.Range(4, 8);
				break;
			case 6:
				candyForSearchNumber = Random.Range(4, 8);
				break;
			case 7:
				candyForSearchNumber = Random.Range(5, 9);
				break;
			case 8:
				candyForSearchNumber = Random.Range(6, 9);
				break;
			case 9:
				candyForSearchNumber = Random.Range(6, 10);
				break;

			}
		}

		Transform[] tempMap = LevelMaps[level - 1];
		// Copying to a list lets positions be removed as they are used without altering the map
		// array.
		List<Transform> tempList = tempMap.ToList();
		totalCandies = tempList.Count();
		
		Debug.Log ("Candy style index = " + spriteIndexForSearch);
		
		/*set candies for task*/
		List<int> tempSpriteIndexes = new List<int> ();
		tempSpriteIndexes.Clear ();
		int shineMask = 0;
		// Each pair of style indices maps to one task sprite and one shine mask value, which is
		// passed to SetShine.
		switch (spriteIndexForSearch) {
		case 0: case 1:
			tempSpriteIndexes.Add(0);
			tempSpriteIndexes.Add(1);
			CandyForTask.sprite = WrapStyles[0];
			isDiamondForAchi = false;
			shineMask = 2;
			break;
		case 2: case 3:
			tempSpriteIndexes.Add(2);
			tempSpriteIndexes.Add(3);
			CandyForTask.sprite = WrapStyles[1];
			isDiamondForAchi = true;
			shineMask = 4;
			break;
		case 4: case 5:
			tempSpriteIndexes.Add(4);
			tempSpriteIndexes.Add(5);
			CandyForTask.sprite = WrapStyles[2];
			isDiamondForAchi = false;
			shineMask = 5;
			break;
		case 6: case 7:
			tempSpriteIndexes.Add(6);
			tempSpriteIndexes.Add(7);
			CandyForTask.sprite = WrapStyles[3];
			isDiamondForAchi = false;
			shineMask = 7;
			break;
		}
		
		/*instantiate looked candies*/
		int k = 0;
		// Each target jewel takes a random free position, which is then removed so no two jewels
		// share one. Its sprite is either member of the target pair.
		for (int i = 0; i < candyForSearchNumber; i++) {
			int numberOfPosition = Random.Range(0, tempList.Count);
			InstantiatedObjectList[k].SetActive(true);
			InstantiatedObjectList[k].transform.position = tempList.ElementAt (numberOfPosition).position;
			InstantiatedObjectList[k].GetComponent<WrapCandyClass>().isForSearch = true;
			InstantiatedObjectList[k].GetComponent<SpriteRenderer>().sprite = CandyStyles[tempSpriteIndexes.ElementAt(Random.Range(0, tempSpriteIndexes.Count))];
			InstantiatedObjectList[k].name = "Searchable, " + i + ", " + k;
			InstantiatedObjectList[k].transform.Find("JewelShine").GetComponent<JewelShineScript>().SetShine(shineMask);
			tempList.RemoveAt (numberOfPosition);

			k++;
		}
		
		/*instantiate rest of the candies*/
		for (int j = 0; j < (totalCandies - candyForSearchNumber); j++) {
			int numberOfPosition = Random.Range(0, tempList.Count);
			InstantiatedObjectList[k].SetActive(true);
			InstantiatedObjectList[k].transform.position = tempList.ElementAt (numberOfPosition).position;
			InstantiatedObjectList[k].GetComponent<WrapCandyClass>().isForSearch = false;
			int spriteNumber = Random.Range(0, CandyStyles.Count());
			// Redraws until the style lies outside the target pair. This needs CandyStyles to hold
			// at least one other index, or the loop never ends.
			while (tempSpriteIndexes.Contains(spriteNumber)) {
				spriteNumber = Random.Range(0, CandyStyles.Count());
			}
			shineMask = 0;
			// Uses the same pair-to-mask mapping as the targets, so each decoy shines according to
			// its own pair.
			switch (spriteNumber) {
			case 0: case 1:
				shineMask = 2;
				break;
			case 2: case 3:
				shineMask = 4;
				break;
			case 4: case 5:
				shineMask = 5;
				break;
			case 6: case 7:
				shineMask = 7;
				break;
			}
			InstantiatedObjectList[k].GetComponent<SpriteRenderer>().sprite = CandyStyles[spriteNumber];
			InstantiatedObjectList[k].name = "Other, " + j + ", " + k;
			InstantiatedObjectList[k].transform.Find("JewelShine").GetComponent<JewelShineScript>().SetShine(shineMask);
			tempList.RemoveAt (numberOfPosition);
			
			k++;
		}
		
		// Input opens only while the timer runs, so a level built during a pause or after time up
		// stays locked until a countdown ends.
		if (timerOn) {
			clickable = true;
		}
	}

	public void ShowTutorial () {
		// Opens before the game starts or when the menu allows info clicks. PauseTimer stops a
		// running timer or countdown first.
		if (CanvasMenuScript.infoClickable || !GameStarted) {
			PauseTimer();
			CanvasMenuScript.ShowTutorial ();
		}
	}
	
	public void CloseTutorial () {
		CanvasMenuScript.CloseTutorial ();
		// Before the first start, no countdown runs here; StartTime starts one when play begins.
		if (GameStarted) {
			ShowCountdown();
		}
	}

	public void AddScore () {
		currentScore += GlobalConstants.WRAP_CANDY_POINTS;
		CanvasMenuScript.SetScoreText (currentScore);

		// Stars are recomputed on every point so the key counter updates live. The thresholds
		// match those in CalculateStars.
		if (currentScore >= star6Required) {
			totalStarsWon = 6;
		} else if (currentScore >= star5Required) {
			totalStarsWon = 5;
		} else if (currentScore >= star4Required) {
			totalStarsWon = 4;
		} else if (currentScore >= star3Required) {
			totalStarsWon = 3;
		} else if (currentScore >= star2Required) {
			totalStarsWon = 2;
		} else if (currentScore >= star1Required) {
			totalStarsWon = 1;
		} else {
			totalStarsWon = 0;
		}
		CanvasMenuScript.SetKeysText (totalStarsWon);
	}

	public void CalculateStars () {
		if (currentScore >= star6Required) {
			totalStarsWon = 6;
		} else if (currentScore >= star5Required) {
			totalStarsWon = 5;
		} else if (currentScore >= star4Required) {
			totalStarsWon = 4;
		} else if (currentScore >= star3Required) {
			totalStarsWon = 3;
		} else if (currentScore >= star2Required) {
			totalStarsWon = 2;
		} else if (currentScore >= star1Required) {
			totalStarsWon = 1;
		} else {
			totalStarsWon = 0;
		}
		
		/*set the number of coins earned*/
		coinsEarned = totalStarsWon * 100;
	}

	public void ShowCountdown () {
		clickable = false;
		CanvasMenuScript.ShowCountdown ();
		// The coroutine handle is kept so PauseTimer can stop this countdown partway through.
		countdown = StartCoroutine (CountdownIenum (CanvasMenuScript.CountdownAnimationLength, CanvasMenuScript.CountdownPanel));
	}

	IEnumerator CountdownIenum(float time, GameObject objectDisable) {
		yield return new WaitForSeconds(time);
		CanvasMenuScript.CloseCountdown();
		// This is the only place timerOn is switched on, after the countdown animation length has
		// elapsed.
		timerOn = true;
		clickable = true;
	}

	IEnumerator Unpause() {
		// Waits for the menu animation length before starting the countdown.
		yield return new WaitForSeconds(CanvasMenuScript.MenuOpenAnimationLength);
		ShowCountdown();
	}
}
