/*
 * Holds the leaderboard and achievement ids in statics filled by Start and reports to Unity's
 * Social API, whose callbacks only log whether each call succeeded.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
	public static bool LoggedInGP = false;

    public static string leaderboardId = string.Empty;
    public static string[] achievementIds = null;
    private static System.Action<bool> scoreCallback = null;

	void Start ()
    {
        achievementIds = new string[10];
        leaderboardId = "YOUR_LEADERBOARD_ID";
        achievementIds[0] = "YOUR_ACHIEVEMENT_ID_1";
        achievementIds[1] = "YOUR_ACHIEVEMENT_ID_2";
        achievementIds[2] = "YOUR_ACHIEVEMENT_ID_3";
        achievementIds[3] = "YOUR_ACHIEVEMENT_ID_4";
        achievementIds[4] = "YOUR_ACHIEVEMENT_ID_5";
        achievementIds[5] = "YOUR_ACHIEVEMENT_ID_6";
        achievementIds[6] = "YOUR_ACHIEVEMENT_ID_7";
        achievementIds[7] = "YOUR_ACHIEVEMENT_ID_8";
        achievementIds[8] = "YOUR_ACHIEVEMENT_ID_9";
        achievementIds[9] = "YOUR_ACHIEVEMENT_ID_10";
    }

    /// <summary>
    /// Static and usable from anywhere, but until some Start has run, leaderboardId is still empty.
    /// </summary>
    public static void PostScoreToLeaderboard(int score)
    {
        UnityEngine.Social.ReportScore(score, leaderboardId, (bool success) => {
            Debug.Log("Google_Service Post Score = " + success);
        });
    }

    public void ShowAllAchievements()
    {
        UnityEngine.Social.ShowAchievementsUI();
    }

    /// <summary>
    /// achievementID indexes achievementIds from 0 to 9; a value outside that range throws, and
    /// before Start runs the array is null.
    /// </summary>
    public void UnlockAchievement(int achievementID)
    {
        // In the Social API, progress 100.0 reports the achievement as fully completed.
        UnityEngine.Social.ReportProgress(achievementIds[achievementID], 100.0, (bool success) => {
			if (success)
				Debug.Log("Uspesno ostvaren achievement " + achievementID);
			else
				Debug.Log("Neuspesno ostvaren achievement " + achievementID);
        });
    }

    /// <summary>
    /// The interstitial is shown only while showAppStart is true, which GameSelectionScript.Start
    /// and MainSceneBackButton.Awake both set.
    /// </summary>
    public void StartAppStartInterstitial()
    {
        if(ZenvirixCMS.showAppStart)
            ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.cms_app_start_id);
    }
}
