/*
 * Loads the saved player state at startup (sound, music and vibration toggles, keys and best
 * points per game, unlocked games, coins and achievement progress) into static fields that any
 * script can read, then switches to MainScene. Instance methods change one entry, recompute the
 * totals and write back to PlayerPrefs. Most of them index by GameLeftRightMove.IndexInCenter, so
 * they act on whichever game is centered at the time. Awake keeps this object alive across scene
 * loads, so other scripts can still find it by name.
 */
using UnityEngine;
using SmartLocalization;

public class GeneralSettings : MonoBehaviour {
	
	public static string user_id;
	/// <summary>
	/// Sum of KeysOnGames, refreshed through GetTotalKeys by Start and SetKeysForGame.
	/// </summary>
	public static int TotalKeysGlobal;
	
	//REQUIRED KEYS FOR EXTRA LEVEL
	public static int[] KEYS_REQUIRED_LEVEL = {3, 9, 15, 21, 27, 33, 39, 45, 51};
	
	//BOOLS
	public static bool isFirstTimeInApp;
	public static bool MusicOn;
	public static bool SoundOn;
	public static bool VibrationOn;
	
	//KEYS
	public static int[] KeysOnGames;
	public static bool[] UnlockedGames;
	
	//COINS
	public static int TotalCoins;
	
	//POINTS
	public static int[] PointsForGames;
	public static int TotalPoints;
	
	//ACHIEVEMENTS
	public static bool[] AchiUnlocked = new bool[10];
	public static int[] AchiSum = new int[10];
	/// <summary>
	/// Target count per achievement, in the same index order as AchiSum and AchiUnlocked;
	/// AddToAchiNumber clamps a finished sum to the entry here.
	/// </summary>
	public static int[] AchiNeededNumbers = {GlobalConstants.ACHI_COLOR_NEEDED, GlobalConstants.ACHI_BREAK_NEEDED,
		GlobalConstants.ACHI_COLLECT_NEEDED, GlobalConstants.ACHI_FIND_NEEDED, GlobalConstants.ACHI_MATCH_NEEDED,
		GlobalConstants.ACHI_BLAST_NEEDED, GlobalConstants.ACHI_THROW_NEEDED, GlobalConstants.ACHI_WEIGH_NEEDED,
		GlobalConstants.ACHI_SMASH_NEEDED, GlobalConstants.ACHI_COUNT_NEEDED};
	
	//ASPECT RATIO MODE
	public static int AspectMode;
	
	//RESTORE BUTTON USED
	public static bool usedRestore;
	
	
	void Start () {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		CalculateAspectRatio();
		
		// First time in app?
        if (PlayerPrefs.HasKey(GlobalConstants.PP_Key_FirstTime)) 
		{
			
			isFirstTimeInApp = false;
		}
		else
		{
			
			// The marker is written at once, so only the very first launch reaches this branch;
			// RateScript.ShowRateDialog writes the same key again.
			isFirstTimeInApp = true;
			PlayerPrefs.SetInt(GlobalConstants.PP_Key_FirstTime, 1);
		}
		
		
		//ACHIEVEMENTS
		GetAchievements();
		
		//BOOLS
		MusicOn = PlayerPrefs2.GetBool(GlobalConstants.PP_Key_MusicOn, true);
		SoundOn = PlayerPrefs2.GetBool(GlobalConstants.PP_Key_SoundOn, true);
		VibrationOn = PlayerPrefs2.GetBool(GlobalConstants.PP_Key_VibrationOn, true);
		
		//KEYS
		KeysOnGames = new int[10];
		KeysOnGames = PlayerPrefs2.GetIntArray(GlobalConstants.PP_Key_KeysOnGames, 0, 10);
		UnlockedGames = new bool[9];
		UnlockedGames = PlayerPrefs2.GetBoolArray(GlobalConstants.PP_Key_UnlockedGames, false, 10);
		
		//COINS
		TotalCoins = PlayerPrefs.GetInt(GlobalConstants.PP_Key_TotalCoins, 1000);
		
		//POINTS
		TotalPoints = 0;
		PointsForGames = new int[10];
		PointsForGames = PlayerPrefs2.GetIntArray(GlobalConstants.PP_Key_PointsForGames, 0, 10);
		// GetTotalPoints also posts the sum to the leaderboard, so every launch posts a score.
		TotalPoints = GetTotalPoints();
		
		
		TotalKeysGlobal = GetTotalKeys();
		
		// All loading finishes before the scene switch, and DontDestroyOnLoad in Awake carries
		// this object and its state into MainScene.
		Application.LoadLevel("MainScene");
	}
	
	
	public void GetAchievements()
	{
	
		AchiUnlocked = PlayerPrefs2.GetBoolArray(GlobalConstants.ACHI_UNLOCKED_KEY, false, 10);
		AchiSum = PlayerPrefs2.GetIntArray(GlobalConstants.ACHI_SUM_KEY, 0, 10);
	}
	
	/// <summary>
	/// Updates progress for the centered game: index 0 keeps the highest value seen, while the
	/// others add up. With a sum of 3 and an add of 5, index 0 stores 5 and index 2 stores 8. When
	/// the sum reaches its target it is clamped and the achievement unlocks only once, adding coins
	/// from AchievementScript.AchiRewards and playing the AchiPanel animation, which needs an
	/// active AchiPanel object at that point. SaveAchi runs on every call.
	/// </summary>
	public void AddToAchiNumber(int add)
	{
		
		if(GameLeftRightMove.IndexInCenter == 0)
		{
			if(AchiSum[GameLeftRightMove.IndexInCenter] < AchiNeededNumbers[GameLeftRightMove.IndexInCenter])
			{
				if(AchiSum[GameLeftRightMove.IndexInCenter] < add)
				{
					AchiSum[GameLeftRightMove.IndexInCenter] = add;
					Debug.Log("Achi : " + AchiSum[GameLeftRightMove.IndexInCenter] + "/" + AchiNeededNumbers[GameLeftRightMove.IndexInCenter]);	
				}
			}
		}
		else
		{
			if(AchiSum[GameLeftRightMove.IndexInCenter] < AchiNeededNumbers[GameLeftRightMove.IndexInCenter])
			{
				AchiSum[GameLeftRightMove.IndexInCenter] += add;
			}
		}
		
		//IF ACHIEVEMENT FINISHED!
		if(AchiSum[GameLeftRightMove.IndexInCenter] >= AchiNeededNumbers[GameLeftRightMove.IndexInCenter] && !AchiUnlocked[GameLeftRightMove.IndexInCenter])
		{
			AchiSum[GameLeftRightMove.IndexInCenter] = AchiNeededNumbers[GameLeftRightMove.IndexInCenter];
			AchiUnlocked[GameLeftRightMove.IndexInCenter] = true;
			
			CanvasMenuScript.isAchiOn = true;
			CanvasMenuScript.achiShown = true;
			
			Debug.Log("Achi FINISHED!");
			
			AddCoins(AchievementScript.AchiRewards[GameLeftRightMove.IndexInCenter]);
			GetComponent<Leaderboard>().UnlockAchievement(GameLeftRightMove.IndexInCenter);
			GameObject.Find("AchiPanel").GetComponent<Animation>().Play();
		}
		
		SaveAchi();
	}
	
	public void SaveAchi()
	{
		PlayerPrefs2.SetIntArray(GlobalConstants.ACHI_SUM_KEY, AchiSum);
		PlayerPrefs2.SetBoolArray(GlobalConstants.ACHI_UNLOCKED_KEY, AchiUnlocked);
		PlayerPrefs.Save();
	}
	
	
	void Awake() 
    {
		DontDestroyOnLoad (gameObject);
	}
	
	/// <summary>
	/// Keeps only the best key count for the centered game and saves only when it improves; the
	/// global total is recomputed either way.
	/// </summary>
	public void SetKeysForGame(int keys)
	{
		if(KeysOnGames[GameLeftRightMove.IndexInCenter] < keys)
		{
			KeysOnGames[GameLeftRightMove.IndexInCenter] = keys;
			PlayerPrefs2.SetIntArray (GlobalConstants.PP_Key_KeysOnGames, KeysOnGames);
			PlayerPrefs.Save();
		}
		
		TotalKeysGlobal = GetTotalKeys();
	}
	
	public int GetTotalKeys()
	{
		int total = 0;
		
		for(int i = 0; i < KeysOnGames.Length; i++)
		{
			total += KeysOnGames[i];	
		}
		
		return total;
	}
	
	/// <summary>
	/// Side effect: each call posts the summed total to the leaderboard.
	/// </summary>
	public int GetTotalPoints()
	{
		int total = 0;
		
		for(int i = 0; i < PointsForGames.Length; i++)
		{
			total += PointsForGames[i];	
		}
		
		Leaderboard.PostScoreToLeaderboard(total);
		
		return total;
	}
	
	public void UnlockGame(int gameIndex)
	{
		UnlockedGames[gameIndex] = true;
		PlayerPrefs2.SetBoolArray(GlobalConstants.PP_Key_UnlockedGames, UnlockedGames);
        PlayerPrefs.Save();
	}
	
	public void AddCoins(int coins)
	{
		TotalCoins += coins;
		PlayerPrefs.SetInt(GlobalConstants.PP_Key_TotalCoins, TotalCoins);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Nothing here checks the balance before subtracting.
	/// </summary>
	public void SubCoinsForBonusTime()
	{
		TotalCoins -= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME;
		PlayerPrefs.SetInt(GlobalConstants.PP_Key_TotalCoins, TotalCoins);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stores the points only when they beat the saved best, but recomputes, posts and saves on
	/// every call.
	/// </summary>
	public void SetPointsForGame(int points)
	{
		if(PointsForGames[GameLeftRightMove.IndexInCenter] < points)
		{
			PointsForGames[GameLeftRightMove.IndexInCenter] = points;
		}
		
		TotalPoints = GetTotalPoints();
		PlayerPrefs2.SetIntArray(GlobalConstants.PP_Key_PointsForGames, PointsForGames);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Sorts the screen by height divided by width. For example, 1024x768 gives 0.75 and mode 1,
	/// 960x600 gives 0.625 and mode 2, and 1280x720 gives 0.5625 and mode 3. A portrait screen
	/// gives a value above 1, so it is mode 1.
	/// </summary>
	public void CalculateAspectRatio()
	{
		float width = Screen.width; 
		float height = Screen.height; 
		
		float screen_aspect = height / width;

		if(screen_aspect >= 0.69f)
		{
			AspectMode = 1;
		}
		else if(screen_aspect < 0.69f && screen_aspect >= 0.59f)
		{
			AspectMode = 2;
		}
		else if(screen_aspect < 0.59f)
		{
			AspectMode = 3;
		}
	}

}
