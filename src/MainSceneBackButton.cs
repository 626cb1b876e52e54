/*
 * Sets up the main menu by starting background music and laying out the purchase buttons. The
 * Escape key moves between the empty panel and the exit panel and closes the can't-buy popup when
 * it is open.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class MainSceneBackButton : MonoBehaviour
{
    public GameObject EmptyPanel;
    public GameObject ExitPanel;

    public MenuManager MenuManager;

    public GameObject RemoveAds;
    public GameObject Restore;

    public static bool cantBuyOpened;

    void Awake()
    {
        SoundManager.PlayBackgroundMusic();

        // Moves RemoveAds to x 0 and keeps its y; Restore is hidden either way.
        RemoveAds.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,RemoveAds.GetComponent<RectTransform>().anchoredPosition.y);
        Restore.SetActive(false);

        // When ads are already off, the remove-ads button is hidden as well.
        if (!InAppManagerScript.adsOn)
        {
            Restore.SetActive(false);
            RemoveAds.SetActive(false);
        }


        ZenvirixCMS.showAppStart = true;

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The empty-panel test comes first, so on that panel Escape opens the exit panel even
            // when cantBuyOpened is set. From any other panel, Escape closes the open popup or
            // else returns to the empty panel.
            if (MenuManager.CurrentMenu.name.Equals("EmptyPanel"))
            {
                MenuManager.ShowMenu(ExitPanel);
            }
            else if(cantBuyOpened)
            {
                GameObject.Find("CantBuyManager").GetComponent<CantBuyManager>().CloseCantBuy();
            }
            else 
            {
                MenuManager.ShowMenu(EmptyPanel);
            }
        }
    }

    public void AppExit()
    {
        ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.cms_app_exit_id);
    }

    public void OpenLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OpenAchievements()
    {
        GameObject.Find("GeneralSettings").GetComponent<Leaderboard>().ShowAllAchievements();
    }



}
