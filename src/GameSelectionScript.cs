/*
 * Builds the game selection screen from the static progress in GeneralSettings, filling names, key
 * icons, door requirements, open doors, play buttons, totals and scores once in Start. Index i of
 * KEYS_REQUIRED_LEVEL, UnlockedGames, DoorHolder and PlayButtons belongs to the second game
 * onward, so index 0 guards game 2 and the first game has no door. A door opens only when
 * TotalKeysGlobal reaches its requirement and its UnlockedGames flag is set, and PlayDoorLockAnim
 * sets and saves that flag. Scene changes go through LoadLevelScene, which may divert to a rate
 * dialog first. Escape either dismisses that dialog or returns to the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameSelectionScript : MonoBehaviour
{
    /// <summary>
    /// Static gate read by LoadLevelScene; nothing here changes it.
    /// </summary>
    public static bool clickable = true;

    //Texts
    public Text GameScore1;
    /// <summary>
    /// One label per game; GameScore1 is always filled, while the others stay empty until their
    /// door is open.
    /// </summary>
    public Text GameScore2;
    public Text GameScore3;
    public Text GameScore4;
    public Text GameScore5;
    public Text GameScore6;
    public Text GameScore7;
    public Text GameScore8;
    public Text GameScore9;
    public Text GameScore10;

    public Text[] GameName;

    //Keys
    public Image[] KeysGame1;
    /// <summary>
    /// Each array holds six images, one per key a game can award.
    /// </summary>
    public Image[] KeysGame2;
    public Image[] KeysGame3;
    public Image[] KeysGame4;
    public Image[] KeysGame5;
    public Image[] KeysGame6;
    public Image[] KeysGame7;
    public Image[] KeysGame8;
    public Image[] KeysGame9;
    public Image[] KeysGame10;

    public Text TotalCoinsText;
    public Text TotalKeysText;

    public Sprite KeyOn;
    public Sprite KeyOff;

    //Doors
    public GameObject[] DoorHolder;
    /// <summary>
    /// Nine entries are used, index 0 being the door and play button of game 2.
    /// </summary>
    public GameObject[] PlayButtons;


    /// <summary>
    /// KeysNeededForN labels the door of game N and shows KEYS_REQUIRED_LEVEL[N-2].
    /// </summary>
    public Text KeysNeededFor2;
    public Text KeysNeededFor3;
    public Text KeysNeededFor4;
    public Text KeysNeededFor5;
    public Text KeysNeededFor6;
    public Text KeysNeededFor7;
    public Text KeysNeededFor8;
    public Text KeysNeededFor9;
    public Text KeysNeededFor10;

    /// <summary>
    /// Static flag read on Escape; when true, Escape closes the rate dialog rather than leaving the
    /// scene.
    /// </summary>
    public static bool rateOn;

    /// <summary>
    /// Each setter only reads GeneralSettings and writes its own widgets, so the order of the six
    /// calls does not affect the result; the banner is requested afterwards.
    /// </summary>
    void Start()
    {
        SetGameNames();
        SetStarsForLevels();
        SetRequiredKeys();
        SetDoorsForLevels();
        SetBottomInterface();
        SetGameScores();

        // Leaderboard.StartAppStartInterstitial checks this flag before showing its interstitial.
        ZenvirixCMS.showAppStart = true;
        Debug.Log("CMS, show banner game selection before");
        ZenvirixCMS.Instance.ShowBanner(ZenvirixCMS.cms_banner_id);
        Debug.Log("CMS, show banner game selection after");

    }
    void Awake()
    {
    }


    void Update()
    {
        // Escape is Unity's mapping for the Android back button; an open rate dialog is closed
        // first, and only otherwise does the screen go back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (rateOn)
            {
                rateOn = false;
                GameObject.Find("RateScript").GetComponent<RateScript>().ClickedLater();
            }
            else
            {
                BackToMainScene();
            }
            
        }
    }

    /// <summary>
    /// The interstitial is requested before the load, so the main scene loads straight away without
    /// waiting on it.
    /// </summary>
    public void BackToMainScene()
    {
        ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.cms_back);
        Application.LoadLevel("MainScene");
    }

    /// <summary>
    /// When a rate prompt is due, the scene name is stored in RateScript.sceneName and the dialog
    /// is shown instead of loading. The banner is hidden only on the direct-load path.
    /// </summary>
    public void LoadLevelScene(string levelName)
    {
        if (clickable)
        {
            if (RateScript.shouldShowRate)
            {
                RateScript.sceneName = levelName;
                GameObject.Find("RateScript").GetComponent<RateScript>().ShowRateDialog();
            }
            else
            {
                ZenvirixCMS.Instance.HideBanner();
                Application.LoadLevel(levelName);
            }

        }
    }

    /// <summary>
    /// Fixed display order; GameName needs at least ten entries or the assignments throw.
    /// </summary>
    public void SetGameNames()
    {
        GameName[0].text = GlobalConstants.TITLE_COLOR;
        GameName[1].text = GlobalConstants.TITLE_BREAK;
        GameName[2].text = GlobalConstants.TITLE_COLLECT;
        GameName[3].text = GlobalConstants.TITLE_FIND;
        GameName[4].text = GlobalConstants.TITLE_MATCH;
        GameName[5].text = GlobalConstants.TITLE_BLAST;
        GameName[6].text = GlobalConstants.TITLE_THROW;
        GameName[7].text = GlobalConstants.TITLE_WEIGH;
        GameName[8].text = GlobalConstants.TITLE_SMASH;
        GameName[9].text = GlobalConstants.TITLE_COUNT;

    }

    /// <summary>
    /// Lights the first KeysOnGames[g] of the six key images for each game g. For example,
    /// KeysOnGames[2] = 4 turns on KeysGame3[0] to [3] and leaves [4] and [5] off. Values of 6 or
    /// more light all six, and 0 or less lights none.
    /// </summary>
    public void SetStarsForLevels()
    {
        for (int i = 0; i < 6; i++)
        {
            if (GeneralSettings.KeysOnGames[0] > i)
                KeysGame1[i].sprite = KeyOn;
            else
                KeysGame1[i].sprite = KeyOff;

            if (GeneralSettings.KeysOnGames[1] > i)
                KeysGame2[i].sprite = KeyOn;
            else
                KeysGame2[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[2] > i)
                KeysGame3[i].sprite = KeyOn;
            else
                KeysGame3[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[3] > i)
                KeysGame4[i].sprite = KeyOn;
            else
                KeysGame4[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[4] > i)
                KeysGame5[i].sprite = KeyOn;
            else
                KeysGame5[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[5] > i)
                KeysGame6[i].sprite = KeyOn;
            else
                KeysGame6[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[6] > i)
                KeysGame7[i].sprite = KeyOn;
            else
                KeysGame7[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[7] > i)
                KeysGame8[i].sprite = KeyOn;
            else
                KeysGame8[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[8] > i)
                KeysGame9[i].sprite = KeyOn;
            else
                KeysGame9[i].sprite = KeyOff;
            if (GeneralSettings.KeysOnGames[9] > i)
                KeysGame10[i].sprite = KeyOn;
            else
                KeysGame10[i].sprite = KeyOff;
        }

    }

    /// <summary>
    /// The 60 is ten games times six keys.
    /// </summary>
    public void SetBottomInterface()
    {
        TotalCoinsText.text = GeneralSettings.TotalCoins.ToString();
        TotalKeysText.text = GeneralSettings.TotalKeysGlobal.ToString()+"/60";
    }

    /// <summary>
    /// Doors are only ever deactivated here, so any door failing either test keeps its state from
    /// the scene. Enough keys alone is not enough: with TotalKeysGlobal 10, KEYS_REQUIRED_LEVEL[0]
    /// 8 and UnlockedGames[0] false, the door of game 2 stays until the player opens it through
    /// PlayDoorLockAnim.
    /// </summary>
    public void SetDoorsForLevels()
    {
        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[0])
        {
            if (GeneralSettings.UnlockedGames[0])
            {
                DoorHolder[0].SetActive(false);
                PlayButtons[0].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[1])
        {
            if (GeneralSettings.UnlockedGames[1])
            {
                DoorHolder[1].SetActive(false);
                PlayButtons[1].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[2])
        {
            if (GeneralSettings.UnlockedGames[2])
            {
                DoorHolder[2].SetActive(false);
                PlayButtons[2].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[3])
        {
            if (GeneralSettings.UnlockedGames[3])
            {
                DoorHolder[3].SetActive(false);
                PlayButtons[3].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[4])
        {
            if (GeneralSettings.UnlockedGames[4])
            {
                DoorHolder[4].SetActive(false);
                PlayButtons[4].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[5])
        {
            if (GeneralSettings.UnlockedGames[5])
            {
                DoorHolder[5].SetActive(false);
                PlayButtons[5].SetActive(true);
            }
        }

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[6])
        {
            if (GeneralSettings.UnlockedGames[6])
            {
                DoorHolder[6].SetActive(false);
                PlayButtons[6].SetActive(true);
            }
        }
        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[7])
        {
            if (GeneralSettings.UnlockedGames[7])
            {
                DoorHolder[7].SetActive(false);
                PlayButtons[7].SetActive(true);
            }
        }
        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[8])
        {
            if (GeneralSettings.UnlockedGames[8])
            {
                DoorHolder[8].SetActive(false);
                PlayButtons[8].SetActive(true);
            }
        }

    }

    /// <summary>
    /// Uses the same two tests as the doors, shifted by one: the door test at index i decides
    /// GameScore(i+2), which shows PointsForGames[i+1].
    /// </summary>
    public void SetGameScores()
    {

        GameScore1.text = GeneralSettings.PointsForGames[0]+ " pts";

        // For example, passing both tests at index 0 shows game 2's points as "150 pts" when
        // PointsForGames[1] is 150, and otherwise leaves the label empty.
        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[0])
        {
            if (GeneralSettings.UnlockedGames[0])
            {
                GameScore2.text = GeneralSettings.PointsForGames[1] + " pts";
            }
            else
                GameScore2.text = string.Empty;
        }
        else
            GameScore2.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[1])
        {
            if (GeneralSettings.UnlockedGames[1])
            {
                GameScore3.text = GeneralSettings.PointsForGames[2] + " pts";
            }
            else
                GameScore3.text = string.Empty;
        }
        else
            GameScore3.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[2])
        {
            if (GeneralSettings.UnlockedGames[2])
            {
                GameScore4.text = GeneralSettings.PointsForGames[3] + " pts";
            }
            else
                GameScore4.text = string.Empty;
        }
        else
            GameScore4.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[3])
        {
            if (GeneralSettings.UnlockedGames[3])
            {
                GameScore5.text = GeneralSettings.PointsForGames[4] + " pts";
            }
            else
                GameScore5.text = string.Empty;
        }
        else
            GameScore5.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[4])
        {
            if (GeneralSettings.UnlockedGames[4])
            {
                GameScore6.text = GeneralSettings.PointsForGames[5] + " pts";
            }
            else
                GameScore6.text = string.Empty;
        }
        else
            GameScore6.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[5])
        {
            if (GeneralSettings.UnlockedGames[5])
            {
                GameScore7.text = GeneralSettings.PointsForGames[6] + " pts";
            }
            else
                GameScore7.text = string.Empty;
        }
        else
            GameScore7.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[6])
        {
            if (GeneralSettings.UnlockedGames[6])
            {
                GameScore8.text = GeneralSettings.PointsForGames[7] + " pts";
            }
            else
                GameScore8.text = string.Empty;
        }
        else
            GameScore8.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[7])
        {
            if (GeneralSettings.UnlockedGames[7])
            {
                GameScore9.text = GeneralSettings.PointsForGames[8] + " pts";
            }
            else
                GameScore9.text = string.Empty;
        }
        else
            GameScore9.text = string.Empty;

        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[8])
        {
            if (GeneralSettings.UnlockedGames[8])
            {
                GameScore10.text = GeneralSettings.PointsForGames[9] + " pts";
            }
            else
                GameScore10.text = string.Empty;
        }
        else
            GameScore10.text = string.Empty;
    }

    /// <summary>
    /// Each label reads "x" and then the count, for example "x8" when KEYS_REQUIRED_LEVEL[0] is 8.
    /// </summary>
    public void SetRequiredKeys()
    {
        KeysNeededFor2.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[0];
        KeysNeededFor3.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[1];
        KeysNeededFor4.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[2];
        KeysNeededFor5.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[3];
        KeysNeededFor6.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[4];
        KeysNeededFor7.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[5];
        KeysNeededFor8.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[6];
        KeysNeededFor9.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[7];
        KeysNeededFor10.text = "x" + GeneralSettings.KEYS_REQUIRED_LEVEL[8];
    }

    /// <summary>
    /// The door index follows KEYS_REQUIRED_LEVEL, so door 0 is game 2. With enough keys, the door
    /// plays its opening clip over the game's play button, now shown, is deactivated once the clip
    /// ends, and the unlock is saved at once so SetDoorsForLevels keeps it open on later visits.
    /// Without enough keys, the phone vibrates, the door plays its closed clip and nothing is saved.
    /// </summary>
    public void PlayDoorLockAnim(int door)
    {
        if (GeneralSettings.TotalKeysGlobal >= GeneralSettings.KEYS_REQUIRED_LEVEL[door])
        {
            DoorHolder[door].GetComponent<Animation>().Play("LockDoorOpen");
            StartCoroutine(DisableDoor(DoorHolder[door]));
            PlayButtons[door].SetActive(true);

            GeneralSettings.UnlockedGames[door] = true;
            PlayerPrefs2.SetBoolArray(GlobalConstants.PP_Key_UnlockedGames,GeneralSettings.UnlockedGames);
        }
        else
        {
            SoundManager.Vibrate();
            DoorHolder[door].GetComponent<Animation>().Play("LockDoorClose");
        }
    }

    /// <summary>
    /// Waits for the full length of the opening clip, so the door is deactivated only after the
    /// animation has played out.
    /// </summary>
    private IEnumerator DisableDoor(GameObject door)
    {
        yield return new WaitForSeconds(door.GetComponent<Animation>().GetClip("LockDoorOpen").length);
        door.SetActive(false);
    }

    /// <summary>
    /// Plays the wood click sound through SoundManager.
    /// </summary>
    public void WoodClick()
    {
        SoundManager.PlayWoodClickClip();
    }

}
