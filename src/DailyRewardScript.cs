using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;

[System.Serializable]
public class DailyReward{
	public GameObject Shine,GreenBG; //BG has green color, and shine
	public Text DayTitle;
	public GameObject Shadow;
	public ParticleSystem ParticleShine;
}

public class DailyRewardScript : MonoBehaviour {
	//Reward System for LEVEL game
	public DailyReward[] dailyRewards;
	public GameObject DailyRewardPanel;
	/// <summary>
	/// Coins for days 1 to 6, indexed by LevelReward - 1, so LevelReward must stay within 1 to 6.
	/// </summary>
	public static int[] DailyRewardAmount = new int[6] {500,1000,1500,2000,2500,3000};
	public static int LevelReward;

	private bool rewardCompleted;
	private int sixDayCount; //Every 6 day, add someting extra
	private int typeOfSixReward;
	private Text moneyText;
	private List<int> availableSixthReward = new List<int>();
	private DateTimeFormatInfo format;
	private DateTime quitTime;
	private string lastPlayDate, timeQuitString, enterDay, enterMonth, enterYear, quitDay,quitMonth,quitYear;
	// Use this for initialization
	void Start () {
		// The stored count grows by one per launch and is held at 6.
		if (PlayerPrefs.HasKey (GlobalConstants.PP_Key_DaysForReward)) {
			sixDayCount = PlayerPrefs.GetInt (GlobalConstants.PP_Key_DaysForReward); //Check is there days count for bonus reward
			if ( sixDayCount < 6) {
				sixDayCount ++;
			}
		} else {
			sixDayCount = 1;
		}

		//ENTER DATES
		System.DateTime timeEnterGame = System.DateTime.Now;
		// Today's date is kept as strings and parsed back to ints when compared with the date of
		// the last collection.
		enterDay = timeEnterGame.Day.ToString();
		enterMonth = timeEnterGame.Month.ToString();
		enterYear = timeEnterGame.Year.ToString();
		Debug.Log("Today is: "+enterDay + ". " + enterMonth + ". "+enterYear);
		LevelReward = PlayerPrefs.GetInt (GlobalConstants.PP_Key_LevelReward, 0);
		Debug.Log("Day is "+LevelReward);

		// The reward check runs 0.3 s after Start.
		Invoke ("CheckForReward", 0.3f);
	}

	public void CheckForReward(){
		// TimeQuit is written only when a reward is collected, so without it the player is treated
		// as new and starts at day 1.
		if (PlayerPrefs.HasKey(GlobalConstants.PP_Key_TimeQuit)){
			lastPlayDate = PlayerPrefs.GetString (GlobalConstants.PP_Key_TimeQuit);
			// Read with the invariant culture it was saved in, so a change of the phone's language
			// or region between launches reads the same date.
			quitTime = DateTime.Parse(lastPlayDate, CultureInfo.InvariantCulture);
			quitDay = quitTime.Day.ToString();
			quitMonth = quitTime.Month.ToString();
			quitYear = quitTime.Year.ToString();
			Debug.Log("Today is: "+enterDay + ". " + enterMonth + ". "+enterYear+ "|||||| Last day was: "+ quitDay + ". " + quitMonth + ". "+quitYear);
			//First check year, after check for month, and after that for day +1 if not Reset
			if (int.Parse(enterYear) == int.Parse(quitYear)){
				Debug.Log("Y test - Ista godina");
				//Same year as last time
				if (int.Parse(enterMonth) == int.Parse(quitMonth)){
					Debug.Log("M test - Isti mesec");
					//Same month, cool check for day
					if (int.Parse(enterDay) - int.Parse(quitDay) >1){	
						//If last day was day + 1, than RESET, I missed one day!
						Debug.Log("D test - preskocio si jedan dan");
						LevelReward = 1; 
						ShowReward ();
					} else if ((int.Parse(enterDay) - int.Parse(quitDay)) == 1){
						Debug.Log("D test - naredni dan, super");
						//grabi dalje
						if (LevelReward < 6){
							LevelReward++;
							ShowReward ();
							Debug.Log("Rew test - jos nisi dosao do 6");
						} else {
							LevelReward = 1;
							ShowReward ();
							Debug.Log("Rew test - dobio si 6, smanji na 1");
						}
					} else{
						Debug.Log("Rev test - isti dan");
						//Same day, TIKI taka
					}
				} else if ((int.Parse(enterMonth) - int.Parse(quitMonth))==1){
					Debug.Log("M test - Naredni mesec");
					//Not same month, check will the month change again
					if (int.Parse(enterDay) == 1){
						Debug.Log("D test - Sada je prvi dan u mesecu");
						//First day of the new month
						//Here check the last month, was last day
						if (int.Parse(quitMonth) == 1 || int.Parse(quitMonth) == 3|| int.Parse(quitMonth) == 5||int.Parse(quitMonth) == 7||int.Parse(quitMonth) == 8||int.Parse(quitMonth) == 10||int.Parse(quitMonth) == 12){
							Debug.Log("M test - Prosli mesec je bio sa 31 danom");
							if(int.Parse(quitDay) == 31){
								Debug.Log("D test - Prosli dan je bio 31, super");
								if (LevelReward < 6){
									LevelReward++;
									ShowReward ();
									Debug.Log("Rew test - jos nisi dosao do 6");
								} else {
									Debug.Log("Rew test - dobio si 6, smanji na 1");
									LevelReward = 1;
									ShowReward ();
								}

							} else { //Not good, day is 30, but month has 31 day, reset
								Debug.Log("D test - Prosli dan na zalost nije bio 31, resetuj");
								LevelReward = 1;
								ShowReward ();
							}
						} else if (int.Parse(quitMonth) == 4 || int.Parse(quitMonth) == 6|| int.Parse(quitMonth) == 9||int.Parse(quitMonth) == 11){
							Debug.Log("M test - Prosli mesec je bio sa 30 dana");
							if(int.Parse(quitDay) == 30){
								Debug.Log("D test - Prosli dan je bio 30, super");
								if (LevelReward < 6){
									LevelReward++;
									ShowReward ();
									Debug.Log("Rew test - jos nisi dosao do 6");
								} else {
									LevelReward = 1;
									ShowReward ();
									Debug.Log("Rew test - dobio si 6, smanji na 1");
								}
							} else { //Not good, day is not 30
								LevelReward = 1;
								ShowReward ();
								Debug.Log("D test - Prosli dan na zalost nije bio 30, resetuj");
							}
						} else if (int.Parse(quitMonth) == 2){
							Debug.Log("M test - Prosli mesec je bio februar");
							//Last month was Feb, how many days are were in it?
							if (int.Parse(quitDay) == 28 && !DateTime.IsLeapYear (int.Parse(quitYear))) { 
								Debug.Log("D test - prosli dan je bio 28 a nije prestupna godina");
								//super, lets spread da reward
								if (LevelReward < 6){
									LevelReward++;
									ShowReward ();
									Debug.Log("Rew test - jos nisi dosao do 6");
								} else {
									LevelReward = 1;
									ShowReward ();
									Debug.Log("Rew test - dobio si 6, smanji na 1");
								}
							} else if (int.Parse(quitDay) == 29 && DateTime.IsLeapYear (int.Parse(quitYear))) {
								Debug.Log("D test - prosli dan je bio 29 a jeste prestupna godina");
								//perfekt, dajmo da uvecamo
								if (LevelReward < 6){
									LevelReward++;
									ShowReward ();
									Debug.Log("Rew test - jos nisi dosao do 6");
								} else {
									LevelReward = 1;
									ShowReward ();
									Debug.Log("Rew test - dobio si 6, smanji na 1");
								}
							} else { //Not good, day is NOT 28 or 29 in it, reset everything
								Debug.Log("D test - prosli dan nije bio poslednji u mesecu, resetuj");
								LevelReward = 1;
								ShowReward ();
							} 
						}

					} else {
						//Didnot start from 1. hmmm, rest
						Debug.Log("D test - Sada nije prvi dan u mesecu i trebalo bi da se resetuje reward");
						LevelReward = 1;
						ShowReward(); //Will show panel

					}

				} else {  //This is not 1 month difference, reset everything

					Debug.Log("M test - Proslo je vise meseci, resetuj");
					LevelReward = 1;
					ShowReward (); 
				}
			} else if (int.Parse(enterYear) - int.Parse(quitYear)==1) {
				//Maybe next year occurred
				Debug.Log("Y test - Naredna godina");
				//Maybe next year occurred
				if (int.Parse(enterMonth) == 1 && int.Parse(quitMonth)== 12){
					//Next year and next month
					Debug.Log("M test - Sada je januar, a prosli je bio decembar");
					if(int.Parse(quitDay) == 31 && int.Parse(enterDay) == 1){
						//If last day was 31 and new day is 1, next year next month, so suprise
						Debug.Log("D test - Prosli dan je bio 31 a sada je 1 super");
						if (LevelReward < 6){
							LevelReward++;
							ShowReward ();
							Debug.Log("Rew test - jos nisi dosao do 6");
						} else {
							LevelReward = 1;
							ShowReward ();
							Debug.Log("Rew test - dobio si 6, smanji na 1");
						}
					} else { //Nothing special, reset
						Debug.Log("D test - Prosli dan nije bio 31 ili sada nije 1, resetuj");
						LevelReward = 1;
						ShowReward ();
					}
				} else { //Otherwise reset
					Debug.Log("M test - Sada je januar, a prosli nije bio decembar, resetuj");
					LevelReward = 1;
					ShowReward ();
				}
			} else { //It were more then 1-2 years, reset
				Debug.Log("Y test - proslo je par godina, resetuj");
				LevelReward = 1;
				ShowReward ();
			}
		} else {
			Debug.Log("Prvi put igra, resetuj");
			LevelReward = 1;
			ShowReward (); //First time playing
			//First time, show panel
			PlayerPrefs.SetInt (GlobalConstants.PP_Key_LevelReward, LevelReward);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Days before today show as collected, today is highlighted with shine and particles, and
	/// later days are shadowed. Shown only when the streak changed or was reset, and it flags the
	/// day as new for the rate prompt.
	/// </summary>
	public void ShowReward(){
		RateScript.isNewDay = true;
		for (int i = 0; i < 6; i++) {
			if (LevelReward == i + 1) {
				//Highlight, and show shine
				dailyRewards [i].DayTitle.text = "Today";
				dailyRewards [i].GreenBG.SetActive (true);
				dailyRewards [i].Shadow.SetActive (false);
				dailyRewards [i].Shine.SetActive (true);
				dailyRewards [i].ParticleShine.Play ();
			} else if (i + 1 < LevelReward) {
				//Clear collected rewards
				dailyRewards [i].DayTitle.text = "Day "+(i+1);
				dailyRewards [i].GreenBG.SetActive (false);
				dailyRewards [i].Shadow.SetActive (false);
				dailyRewards [i].Shine.SetActive (false);
				dailyRewards [i].ParticleShine.gameObject.SetActive (false);
			} else {
				//In shadow, seting shadow for 
				dailyRewards [i].DayTitle.text = "Day "+(i+1);
				dailyRewards [i].GreenBG.SetActive (false);
				dailyRewards [i].Shadow.SetActive (true);
				dailyRewards [i].Shine.SetActive (false);
				dailyRewards [i].ParticleShine.gameObject.SetActive (false);
			}
		}
		GameObject.Find ("Canvas").GetComponent<MenuManager> ().ShowMenu (DailyRewardPanel);
	}

	/// <summary>
	/// Pays out today's amount and stores the current time as TimeQuit, so the next launch measures
	/// the gap from this collection and not from the last launch.
	/// </summary>
	public void SetRewardCollected(){
		GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddCoins(DailyRewardAmount[LevelReward-1]);
		timeQuitString = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(GlobalConstants.PP_Key_TimeQuit,timeQuitString);
		PlayerPrefs.SetInt(GlobalConstants.PP_Key_LevelReward, LevelReward);
		PlayerPrefs.Save ();
	}
}
