/*
 * Runs a one-at-a-time game carousel where only the entry at the static IndexInCenter is active
 * and every page dot but its own shows PageOff. The arrow buttons and direct page taps play an out
 * animation on the current entry, move the index, activate the new entry and play its in
 * animation. The static clickable flag stays false after a move until something sets it back, such
 * as DisableGameObject.DisableObject. IndexInCenter is static, so the chosen game outlives a scene
 * reload and Start shows it again. Page taps also feed a six-tap sequence that, when matched,
 * unlocks every game and grants keys and coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameLeftRightMove : MonoBehaviour
{
	public GameObject[] GamesList;
	/// <summary>
	/// Static, so the value persists between loads of this scene, and Start restores the carousel
	/// to it.
	/// </summary>
	public static int IndexInCenter = 0;
	
	public Button ButtonLeft;
	public Button ButtonRight;
	
	public Image[] Pages;
	public Sprite PageOn;
	public Sprite PageOff;
    /// <summary>
    /// One-based page numbers of the last page taps, cleared every time it reaches six entries.
    /// </summary>
    List<int> CheatIndex;

	private Vector2 currentPosition;
	private float newPosition;
	
	private bool shouldMove;
    /// <summary>
    /// Cleared when an arrow or page move starts; Start and DisableGameObject.DisableObject set it
    /// back to true.
    /// </summary>
    public static bool clickable = false;
	
	// Use this for initialization
	void Start ()
	{
        clickable = true;

		// Only the arrow at the matching end is disabled, for example index 0 disables the left
		// arrow.
		if(IndexInCenter == 0)
		   ButtonLeft.interactable = false;
		else if(IndexInCenter == GamesList.Length-1)
		   ButtonRight.interactable = false;
		
		// Every entry is deactivated first, so only the restored centre entry is visible.
		for(int i = 0; i < GamesList.Length; i++)
		   GamesList[i].gameObject.SetActive(false);
		
		GamesList[IndexInCenter].gameObject.SetActive(true);

		SetActivePage();

        CheatIndex = new List<int>();
	}

	/// <summary>
	/// Steps back one entry, from 3 to 2 for example; the outgoing entry plays RightOut and the
	/// incoming one plays LeftIn.
	/// </summary>
	public void RightButtonMove()
	{
		if(IndexInCenter > 0 && clickable)
		{
			clickable = false;
			ButtonRight.interactable = true;

			GamesList[IndexInCenter].GetComponent<Animation>().Play("RightOut");
			IndexInCenter--;
			GamesList[IndexInCenter].gameObject.SetActive(true);
			GamesList[IndexInCenter].GetComponent<Animation>().Play("LeftIn");

			SetActivePage();
		}
		
		// Checked even when the move was refused, so the left arrow is disabled whenever the
		// carousel sits on the first entry.
		if(IndexInCenter == 0)
		{
			ButtonLeft.interactable = false;
		}
	}

	/// <summary>
	/// Steps forward one entry, from 2 to 3 for example; the outgoing entry plays LeftOut and the
	/// incoming one plays RightIn.
	/// </summary>
	public void LeftButtonMove()
	{
		if(IndexInCenter < GamesList.Length-1 && clickable)
		{
			clickable = false;
			ButtonLeft.interactable = true;

			GamesList[IndexInCenter].GetComponent<Animation>().Play("LeftOut");
			IndexInCenter++; 
			GamesList[IndexInCenter].gameObject.SetActive(true);
			GamesList[IndexInCenter].GetComponent<Animation>().Play("RightIn");

			SetActivePage();
		 }
		
		if(IndexInCenter == GamesList.Length-1)
		   ButtonRight.interactable = false;
	}
	
	/// <summary>
	/// Jumps straight to page ind, records the tap for the sequence check, and then fixes the arrow
	/// states for the new position.
	/// </summary>
	public void MoveToIndex(int ind)
	{
	    // Stored one-based, so a tap on index 4 is recorded as 5.
	    CheatIndex.Add(ind+1);

	    // The list is checked and cleared every sixth tap, so the sequence only counts when it
	    // fills a freshly cleared list. Tapping indices 4, 0, 4, 0, 4, 6 gives 5, 1, 5, 1, 5, 7
	    // and matches.
	    if(CheatIndex.Count == 6)
	    {
	        if(CheatIndex[0] == 5 && CheatIndex[1] == 1 && CheatIndex[2] == 5 && CheatIndex[3] == 1 && CheatIndex[4] == 5 && CheatIndex[5] == 7)
	        {
	            for (int i = 0; i < GeneralSettings.UnlockedGames.Length; i++)
	            {
	                GeneralSettings.UnlockedGames[i] = true;
	            }
	            PlayerPrefs2.SetBoolArray(GlobalConstants.PP_Key_UnlockedGames, GeneralSettings.UnlockedGames);

                Application.LoadLevel("GameSelection");

	            // Ten games times six keys each gives the 60 set as the global total below.
	            for (int i = 0; i < 10; i++)
	            {
	                GeneralSettings.KeysOnGames[i] = 6;
	            }
                PlayerPrefs2.SetIntArray(GlobalConstants.PP_Key_KeysOnGames, GeneralSettings.KeysOnGames);

	            GeneralSettings.TotalKeysGlobal = 60;

	            GeneralSettings.TotalCoins = 20000;
	            PlayerPrefs.SetInt(GlobalConstants.PP_Key_TotalCoins, GeneralSettings.TotalCoins);
	            PlayerPrefs.Save();
	        }

	        CheatIndex.Clear();
	    }

		// The new entry slides in from the left, as in RightButtonMove, but the index jumps
		// straight to ind.
		if(ind < IndexInCenter && clickable) // levo
		{
			clickable = false;

			if(ind == 0)
			   ButtonLeft.interactable = false;

			GamesList[IndexInCenter].GetComponent<Animation>().Play("RightOut");
			IndexInCenter = ind;
			GamesList[IndexInCenter].gameObject.SetActive(true);
			GamesList[IndexInCenter].GetComponent<Animation>().Play("LeftIn");

			SetActivePage();
		}
		else if(ind > IndexInCenter && clickable) // desno
		{
			clickable = false;

			if(ind == GamesList.Length-1)
			   ButtonRight.interactable = false;

			GamesList[IndexInCenter].GetComponent<Animation>().Play("LeftOut");
			IndexInCenter = ind;
			GamesList[IndexInCenter].gameObject.SetActive(true);
			GamesList[IndexInCenter].GetComponent<Animation>().Play("RightIn");

			SetActivePage();
		}
		
		// These run even when ind equals the current index, so tapping the current page can
		// re-enable arrows that are not at an end.
		if(ind > 0)
		   ButtonLeft.interactable = true;
		
		if(ind < GamesList.Length-1)
		   ButtonRight.interactable = true;
	}
	
	private IEnumerator WaitForAnim1()
	{
	    yield return new WaitForSeconds(0.1f);
            
		GamesList[IndexInCenter].gameObject.SetActive(true);
		GamesList[IndexInCenter].GetComponent<Animation>().Play("RightIn");
	}
	
	private IEnumerator WaitForAnim2()
	{
	    yield return new WaitForSeconds(0.1f);
			
			GamesList[IndexInCenter].gameObject.SetActive(true);
			GamesList[IndexInCenter].GetComponent<Animation>().Play("LeftIn");
	}
	
	/// <summary>
	/// Assumes Pages is index-aligned with GamesList, since the dot lit is the one at
	/// IndexInCenter.
	/// </summary>
	public void SetActivePage()
	{
	    for (int i = 0; i < Pages.Length; i++)
	    {
	        if (i == IndexInCenter)
	            Pages[i].sprite = PageOn;
	        else
	            Pages[i].sprite = PageOff;
	    }
	}

}
