/// <summary>
/// Gathers the game's shared constants in one static class: four cms_ strings, coin pack sizes,
/// per-minigame scoring values, the bonus-time price, title and tutorial strings, closing messages,
/// achievement targets and storage key names. Because each value is const, it is compiled into the
/// code that reads it, so changing one means rebuilding every place that uses it.
/// </summary>
public static class GlobalConstants {

	public const string cms_app_start = "app_start";
	public const string cms_app_exit = "app_exit";
	public const string cms_banner = "banner";
	public const string cms_interstitial = "interstitial";

	/// <summary>
	/// These are coin pack sizes. At 1500 coins per bonus-time use, the small pack pays for three
	/// uses and the large one for 23 (35000 / 1500 = 23.3).
	/// </summary>
	public const int small_inapp_coins = 4500;
	public const int medium_inapp_coins = 15000;
	public const int large_inapp_coins = 35000;

	/// <summary>
	/// Points for six stars in every game.
	/// </summary>
	public const int POINTS_FOR_SIX_STARS = 10000;
	/// <summary>
	/// Points added per scored jewel in each minigame. The wrap game adds WRAP_CANDY_POINTS on each
	/// AddScore call, so reaching the 10000-point six-star mark there takes 125 calls (125 × 80 =
	/// 10000).
	/// </summary>
	public const int COLOR_CANDY_POINTS = 65;
	public const int BREAK_CANDY_POINTS = 85;
	public const int COLLECT_CANDY_POINTS = 105;
	public const int WRAP_CANDY_POINTS = 80;
	public const int MATCH_CANDY_POINTS = 165;
	public const int EXPLODE_CANDY_POINTS = 60;
	public const int BOUNCE_CANDY_POINTS = 185;
	public const int WEIGH_CANDY_POINTS = 130;
	public const int SMASH_CANDY_POINTS = 70;
	public const int COUNT_CANDY_POINTS = 325;

	/// <summary>
	/// Bonus time costs 1500 coins and adds five seconds.
	/// </summary>
	public const int NEEDED_COINS_FOR_BONUS_TIME = 1500;

	/// <summary>
	/// Titles are paired by suffix with the TUTORIAL_ texts below. The wrap game shows the FIND
	/// pair.
	/// </summary>
	public const string TITLE_COLOR = "Color the jewel";
	public const string TITLE_BREAK = "Break the jewel";
	public const string TITLE_COLLECT = "Collect the jewel";
	public const string TITLE_FIND = "Find the jewel";
	public const string TITLE_MATCH = "Match the jewel";
	public const string TITLE_BLAST = "Don't blast the jewel";
	public const string TITLE_THROW = "Throw the jewel";
	public const string TITLE_WEIGH = "Weigh the jewel";
	public const string TITLE_SMASH = "Smash the jewel";
	public const string TITLE_COUNT = "Count the jewel";

	/// <summary>
	/// Every tutorial promises 20 seconds, which matches the value the wrap game loads into its
	/// timer. Changing the round length therefore means editing these texts as well.
	/// </summary>
	public const string TUTORIAL_COLOR = "Tap as many jewels as fast as you can to make them all the same color! You have 20 s, be fast!";
	public const string TUTORIAL_BREAK = "Tap all the jewels to break them. Note, some jewels are harder to break, you'll need to tap two or three times. You have 20 s, hurry!";
	public const string TUTORIAL_COLLECT = "Tap the box of the same color as the jewel on the shelf. Don't make a mistake, it will slow you down. You have 20 s, chop, chop!";
	public const string TUTORIAL_FIND = "Find all the jewels of the appropriate shape shown on the flag above, no matter the color. You have 20 s, get on to it!";
	public const string TUTORIAL_MATCH = "Drag all the jewels to match the appropriate shapes. Be fast, you have only 20 s!";
	public const string TUTORIAL_BLAST = "Tap all the requested jewels, but be careful not to touch the one with a dynamite strapped to it. Hurry up, you have 20 s.";
	public const string TUTORIAL_THROW = "Press the right button to throw every jewel in the right direction. Hit the ring as many times as you can. You have 20 s.";
	public const string TUTORIAL_WEIGH = "Tap the chests with jewels from smallest to biggest weight as fast as you can. Read fast, you have 20 s.";
	public const string TUTORIAL_SMASH = "Tap every jewel that appears in any of the holes as fast as you can. You have 20 s to smash as many jewels as possible!";
	public const string TUTORIAL_COUNT = "Press the appropriate button to count how many jewels there are on the screen. Count as many jewels as you can in 20 s.";

	/// <summary>
	/// Four closing messages, ranging from encouragement to praise.
	/// </summary>
	public const string FINISH_TEXT_0 = "You can do it!";
	public const string FINISH_TEXT_12 = "Keep going!";
	public const string FINISH_TEXT_34 = "Good job!";
	public const string FINISH_TEXT_56 = "Wonderful!";

	/// <summary>
	/// Targets are paired by suffix with the achievement titles. What each one counts toward is
	/// decided wherever these constants are read.
	/// </summary>
	public const int ACHI_COLOR_NEEDED = 60;
	public const int ACHI_BREAK_NEEDED = 100;
	public const int ACHI_COLLECT_NEEDED = 300;
	public const int ACHI_FIND_NEEDED = 300;
	public const int ACHI_MATCH_NEEDED = 100;
	public const int ACHI_BLAST_NEEDED = 10;
	public const int ACHI_THROW_NEEDED = 300;
	public const int ACHI_WEIGH_NEEDED = 1000;
	public const int ACHI_SMASH_NEEDED = 2000;
	public const int ACHI_COUNT_NEEDED = 300;

	/// <summary>
	/// Storage key names. The wrap game keeps its tutorial flag under its own PPname field, not
	/// under any of these keys.
	/// </summary>
	public const string PP_Key_DaysForReward = "DaysForReward";
	public const string PP_Key_LevelReward = "LevelReward";
	public const string PP_Key_TimeQuit = "TimeQuit";
	public const string PP_Key_FirstTime = "FirstTimeInAppRate";
	public const string PP_Key_AlreadyRated = "AlreadyRatedApp";
	public const string PP_Key_MusicOn = "MusicOn";
	public const string PP_Key_SoundOn = "SoundOn";
	public const string PP_Key_VibrationOn = "VibrationOn";
	public const string PP_Key_KeysOnGames = "KeysOnGames";
	public const string PP_Key_UnlockedGames = "UnlockedGames";
	public const string PP_Key_TotalCoins = "TotalCoins";
	public const string PP_Key_PointsForGames = "PointsForGames";

	/// <summary>
	/// Two more key names, both for achievement data.
	/// </summary>
	public const string ACHI_UNLOCKED_KEY = "AchievementsUnlocked";
	public const string ACHI_SUM_KEY = "AchievementsSum";
}
