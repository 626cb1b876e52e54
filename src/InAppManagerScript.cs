/*
 * Turns string messages about store state and finished purchases into static flags, coin rewards
 * and UI changes. Each coin pack adds its coins through the GeneralSettings object found by name.
 * Every purchase, including removeAds, also switches ads off, saves that under "ADS", hides the
 * banner and hides the RemoveAds button.
 */
using UnityEngine;
using SmartLocalization;

public class InAppManagerScript : MonoBehaviour {
	
	public static bool canBuyInApp;
	public static bool adsOn;
	
	/// <summary>
	/// Only the exact string "yes" gives true, and anything else gives false; the message must not
	/// be null, since Equals is called on it.
	/// </summary>
	public void SetCanBuy(string message)
	{
		if(message.Equals("yes"))
			canBuyInApp = true;
		else
			canBuyInApp = false;
	}
	
	public void SetAdsOn(string message)
	{
		if(message.Equals("yes"))
			adsOn = true;
		else
			adsOn = false;
	}
	
    
	
	void Awake () 
	{
		
	}
	
	//in app purchase successful
	public void InAppKupljen(string inApp)
	{
		// An unknown product name matches no case and changes nothing.
		switch (inApp)
		{
		case "small":
	
			GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddCoins(GlobalConstants.small_inapp_coins);
			
			adsOn = false;
			PlayerPrefs2.SetBool("ADS", adsOn);
			PlayerPrefs.Save(); 
			ZenvirixCMS.Instance.HideBanner();
			// GameObject.Find returns only active objects, so after the first hide, later
			// purchases skip this step.
			if(GameObject.Find("RemoveAds") != null)
				GameObject.Find("RemoveAds").SetActive(false);
			
			Debug.Log("INAPP, kupljen small");
			
			break;
		case "medium":
			
			GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddCoins(GlobalConstants.medium_inapp_coins);
			
			adsOn = false;
			PlayerPrefs2.SetBool("ADS", adsOn);
			PlayerPrefs.Save(); 
			ZenvirixCMS.Instance.HideBanner();
			if(GameObject.Find("RemoveAds") != null)
				GameObject.Find("RemoveAds").SetActive(false);
			
			Debug.Log("INAPP, kupljen medium");
			
			break;
		case "large":
			
			GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddCoins(GlobalConstants.large_inapp_coins);
			
			adsOn = false;
			PlayerPrefs2.SetBool("ADS", adsOn);
			PlayerPrefs.Save(); 
			ZenvirixCMS.Instance.HideBanner();
			if(GameObject.Find("RemoveAds") != null)
				GameObject.Find("RemoveAds").SetActive(false);
			// Only the large pack goes on to call CanvasMenuScript.InAppBought, and only while a
			// PromotionButton is active.
			if(GameObject.Find("PromotionButton") != null)
				GameObject.Find("Canvas").GetComponent<CanvasMenuScript>().InAppBought();
			
			Debug.Log("INAPP, kupljen large");
			
			break;
		case "removeAds":
			ZenvirixCMS.Instance.HideBanner();
			adsOn = false;
			PlayerPrefs2.SetBool("ADS", adsOn);
			PlayerPrefs.Save(); 
			if(GameObject.Find("RemoveAds") != null)
				GameObject.Find("RemoveAds").SetActive(false);
			
			Debug.Log("INAPP, kupljen remove ads");
			
			break;
		case "restore":
		
		
			break;
		}
	}
	
}
