/*
 * Decides at scene start whether the rate prompt should be offered, and handles the dialog's
 * buttons. Each button calls RateApp or DontRateApp on the current Android activity through the
 * Java bridge and only logs a failed call. The static flags keep their values across scene loads.
 * Closing the dialog plays its out animation and then loads sceneName, so sceneName must be set
 * before any button is used.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class RateScript : MonoBehaviour {
	
	public static bool isNewDay;
	public static bool clickedLaterToday;
	public static bool alreadyRated;
	public static bool shouldShowRate;
	
	public GameObject RateDialog;
	
	public static string sceneName;
	
	// Use this for initialization
	void Start ()
	{

		alreadyRated = PlayerPrefs2.GetBool(GlobalConstants.PP_Key_AlreadyRated, false);
		

		// The prompt is offered only on a new day, when the player has not picked later today or
		// already rated, and not on the first launch.
		if(isNewDay && !clickedLaterToday && !alreadyRated && !GeneralSettings.isFirstTimeInApp)
		{
			shouldShowRate = true;
		}
		else
		{
			Debug.Log ("Should NOT show rate dialog!");
			shouldShowRate = false;
		}
	}
	
	/// <summary>
	/// Marks rating as active for GameSelectionScript and forces the first-launch key to be saved
	/// before the dialog animates in.
	/// </summary>
	public void ShowRateDialog()
	{
		
		GameSelectionScript.rateOn = true;
		
		//FORCE SAVE!
		PlayerPrefs.SetInt(GlobalConstants.PP_Key_FirstTime, 1);
		PlayerPrefs.Save();
		
		
		RateDialog.SetActive(true);
		RateDialog.GetComponent<Animation>().Play("RateIn");
	}
	
	public void CloseRateDialog()
	{
		Debug.Log ("RATE_TEST, CLOSE RATE DIALOG");
		
		StartCoroutine(CloseRateDialogYield());
	}
	
	/// <summary>
	/// Passes 0 as the star count to RateApp, and the dialog closes whether or not the Java call
	/// succeeds.
	/// </summary>
	public void ClickedLater()
	{
		Debug.Log ("Clicked later");
		clickedLaterToday = true;
		
		try 
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("RateApp", 0);
				}
			}
		}  
		catch  
		{  
			Debug.Log ("3 Error contacting Android, RateApp");  
		}  
		
		CloseRateDialog();
	}
	
	/// <summary>
	/// The app is marked as rated and saved before the Java call; only if that call throws does
	/// this method load sceneName itself.
	/// </summary>
	public void ClickedStar(int star)
	{
		Debug.Log ("Clicked stars");
		alreadyRated = true;
		PlayerPrefs2.SetBool(GlobalConstants.PP_Key_AlreadyRated, alreadyRated);
		
		
		try 
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("RateApp", star);
				}
			}
		}  
		catch  
		{  
			Debug.Log ("4 Error contacting Android, RateApp");  
			
			OpenScene(sceneName);
		}  
	}
	
	public void ClickedNo()
	{
		Debug.Log ("Clicked no");
		alreadyRated = true;
		PlayerPrefs2.SetBool(GlobalConstants.PP_Key_AlreadyRated, alreadyRated);
		
		try 
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("DontRateApp");
				}
			}
		}  
		catch  
		{  
			Debug.Log ("5 Error contacting Android, DontRateApp");  
		}  
		
		CloseRateDialog();
	}
	
	public void OpenScene(string scene)
	{
		
		Application.LoadLevel(scene);
		
	}
	
	IEnumerator CloseRateDialogYield()
	{
		Debug.Log ("RATE_TEST, CloseRateDialogYield");
		
		GameSelectionScript.rateOn = false;
		ZenvirixCMS.Instance.HideBanner();
		
		RateDialog.GetComponent<Animation>().Play("RateOut");
		// Waits the length of the RateOut clip so the animation ends before the dialog is
		// deactivated and the scene changes.
		yield return new WaitForSeconds(RateDialog.GetComponent<Animation>().GetClip("RateOut").length);
		RateDialog.SetActive(false);
		
		OpenScene(sceneName);
	}
}
