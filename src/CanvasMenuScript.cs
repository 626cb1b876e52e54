/*
 * Drives the gameplay canvas. It switches panels through MenuManager.ShowMenu, keeps the heads-up
 * display (timer, score, keys, task jewel) current, and stages the time-up and game-finished
 * screens. The static fields are shared state. KeysEarned, PointsEarned, CoinsEarned and
 * BonusTimeUsed must already hold the round's results when ShowGameFinishedPanel runs. That method
 * commits the results to GeneralSettings, resets the display, and starts AnimateKeys. AnimateKeys
 * reveals keys one at a time, counts up points and then coins, and only then brings in the home
 * and restart buttons. Start must run first, because it caches the animation lengths and finds
 * GeneralSettings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasMenuScript : MonoBehaviour {
	private GeneralSettings GeneralSettingsScript;
	public GameObject GameplayPanel, TimeUpPanel, PausePanel, GameFinishedPanel;
	public Text TimerText, AddTimeText, ScoreText, KeysText, TutorialHeader, TutorialText;
	public Image TimerImage;
	public Sprite TimerNormal, TimerRed;
	public GameObject TimeAddImage, TutorialPanel, CountdownPanel;
	public GameObject TaskHolder, TaskJewel, KeysImage;
	public Button PlayButton;
	public GameObject AchiPanel;
	public Image AchiIcon;  //MAIN Jewel image
	public Sprite[] Icons;  //Array with jewel images
	public static bool isAchiOn;
	public static bool achiShown;
	public static float CountdownAnimationLength;
	public static float MenuOpenAnimationLength;

	public Text TotalCoins, TotalKeysTimeUp;
	public GameObject NotEnoughCoinsImage, YesButton, PromotionButton;
	public Image CoinsLeftImage, KeysEarnedImage;

	public Text FinishScoreText, FinishCoinsEarned, FinishMessage;
	public GameObject Key1, Key2,Key3,Key4,Key5,Key6;
	/// <summary>
	/// Static results of the finished round, which ShowGameFinishedPanel stores and AnimateKeys
	/// displays.
	/// </summary>
	public static int KeysEarned, PointsEarned, CoinsEarned;
	public ParticleSystem[] keyParticle;

	public Image CoinsImage;
	public GameObject ButtonHome, ButtonRestart;

	public AnimationClip MenuOpenAnimation;
	public GameObject DragonTimeUp;

    /// <summary>
    /// counter is the running number AnimateKeys shows. currentKeys and lastKeys let SetKeysText
    /// replay the key animation only when the count changes.
    /// </summary>
    private int counter, currentKeys, lastKeys;

	// Use this for initialization
	void Start () {
		// Cached statically so other code can wait out the countdown without needing a reference
		// to CountdownPanel.
		CountdownAnimationLength = CountdownPanel.GetComponent<Animation> ().GetClip ("CountdownAnimation").length;
		MenuOpenAnimationLength = MenuOpenAnimation.length;
		// Looked up by object name, so a scene without an object called GeneralSettings makes
		// GetComponent throw here.
		GeneralSettingsScript = GameObject.Find ("GeneralSettings").GetComponent<GeneralSettings> ();
		isAchiOn = false;
		achiShown = false;

        // Counts bonus-time purchases for this session; ShowGameFinishedPanel sends the count to
        // Android and then zeroes it.
        BonusTimeUsed = 0; //Used for RATE

        //Ads
        ZenvirixCMS.showAppStart = false;
        // ShowTutorial clears this flag and CloseCountdown sets it again.
        infoClickable = true;
    }

	public static int BonusTimeUsed;
	public static bool infoClickable;

	private string NotEnoughCoins = "Not enough coins.";
	private string ContinuePlaying = "Continue playing for 5sec?";

	public void ShowGameplayPanel(){
		ZenvirixCMS.Instance.HideBanner ();
		gameObject.GetComponent<MenuManager> ().ShowMenu (GameplayPanel);
	}
		
	public void SetTutorialText(string header, string text){
		TutorialHeader.text = header;
		TutorialText.text = text;
	}

	public void ShowAchiPanel(){

		Debug.Log ("Achi is started!!!!");
		// IndexInCenter indexes Icons directly, so it must be below Icons.Length.
		AchiIcon.sprite = Icons[GameLeftRightMove.IndexInCenter]; //Sets current jwel image that need to be matched
		achiShown = true;	//NEW ROUND POINT
		AchiPanel.GetComponent<Animation> ().Play();
	}

	public void ShowTimeUpPanel(){
        //Ads
        ZenvirixCMS.Instance.ShowBanner(ZenvirixCMS.cms_banner_id);
		SoundManager.PlayTimeUpClip ();
        Debug.Log("SHOW TIME UP!!!");
		gameObject.GetComponent<MenuManager> ().ShowMenu (TimeUpPanel);
		DragonTimeUp.GetComponent<Animation> ().Play ("ZmajFlyIn1");
		SetTotalKeysOnFinishPanel ();
		SetTotalCoinsLeft ();
		// The else-if test is the exact complement of this one, so exactly one layout applies.
		// Coins equal to the threshold take this branch because the test is >=.
		if (GeneralSettings.TotalCoins >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) {
			// The coin and key counters sit at y 30 when the Yes button is offered and at -18 in
			// the other layout.
			CoinsLeftImage.rectTransform.anchoredPosition = new Vector2 (CoinsLeftImage.rectTransform.anchoredPosition.x, 30);
			KeysEarnedImage.rectTransform.anchoredPosition = new Vector2 (KeysEarnedImage.rectTransform.anchoredPosition.x, 30);
			NotEnoughCoinsImage.SetActive (false);
			YesButton.gameObject.SetActive (true);
			PromotionButton.SetActive (false);
			YesButton.GetComponent<Animation> ().Play ();
		} else if (GeneralSettings.TotalCoins < GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) {
			CoinsLeftImage.rectTransform.anchoredPosition = new Vector2 (CoinsLeftImage.rectTransform.anchoredPosition.x, -18);
			KeysEarnedImage.rectTransform.anchoredPosition = new Vector2 (KeysEarnedImage.rectTransform.anchoredPosition.x, -18);
			NotEnoughCoinsImage.SetActive (true);
			YesButton.SetActive (false);
			PromotionButton.SetActive (true);
			PromotionButton.GetComponent<Animation> ().Play ();
		}
	}

	IEnumerator AnimateKeys(){	
		//Animate keys on gameFinishedPanel.
		yield return new WaitForSeconds (MenuOpenAnimation.length); //lenght of animation
		// Key n plays only when KeysEarned is greater than n-1, and each waits for its KeyOut clip
		// to finish. For example, KeysEarned 3 plays Key1 to Key3 with keyParticle 0 to 2, so
		// keyParticle needs an entry for every key that can play.
		if (KeysEarned>0) {
			Key1.GetComponent<Animation> ().Play ();
			keyParticle[0].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds(Key1.GetComponent<Animation>().GetClip("KeyOut").length);
		}
		if (KeysEarned>1) {
			Key2.GetComponent<Animation> ().Play ();
			keyParticle[1].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds(Key2.GetComponent<Animation>().GetClip("KeyOut").length);
		}
		if (KeysEarned>2) {
			Key3.GetComponent<Animation> ().Play ();
			keyParticle[2].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds(Key3.GetComponent<Animation>().GetClip("KeyOut").length);
		}
		if (KeysEarned>3) {
			Key4.GetComponent<Animation> ().Play ();
			keyParticle[3].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds(Key4.GetComponent<Animation>().GetClip("KeyOut").length);
		}
		if (KeysEarned>4) {
			Key5.GetComponent<Animation> ().Play ();
			keyParticle[4].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds(Key5.GetComponent<Animation>().GetClip("KeyOut").length);
		}
		if (KeysEarned>5) {
			Key6.GetComponent<Animation> ().Play ();
			keyParticle[5].Play ();
			SoundManager.PlayKeySound ();
			yield return new WaitForSeconds (Key6.GetComponent<Animation> ().GetClip ("KeyOut").length);
		}

		//Counting coins and points
		counter = 0;
		// Counts up in steps of 100, one step per tiny wait. For PointsEarned 250 the text shows
		// 100, 200 and 300, and the line after the loop then sets the exact 250.
		while (counter <= PointsEarned) {
			yield return new WaitForSeconds (.0001f);
			counter += 100;
			FinishScoreText.text = counter + " points";
		}
		//For perfect counting, if counter is not reached the end number.....
		FinishScoreText.text = PointsEarned + " points";


		counter = 0;
		CoinsImage.gameObject.SetActive (true);
		// Counts up in steps of 10 with a coin sound each step. For CoinsEarned 25 it shows +10,
		// +20 and +30, then the exact +25. When CoinsEarned is 0 the loop is skipped.
		while (counter < CoinsEarned) {
			yield return new WaitForSeconds (.001f);
			SoundManager.PlayCoinSound ();
			counter += 10;
			FinishCoinsEarned.text ="+"+ counter.ToString ();
		}
		FinishCoinsEarned.text = "+"+CoinsEarned.ToString ();
		// The buttons were scaled to zero and made non-interactable in ShowGameFinishedPanel, and
		// appear only after all counting ends.
		ButtonHome.GetComponent<Animation> ().Play ();
		ButtonRestart.GetComponent<Animation> ().Play ();
	}

	public void ShowPausePanel(){
		ZenvirixCMS.Instance.ShowBanner (ZenvirixCMS.cms_banner_id);
		gameObject.GetComponent<MenuManager> ().ShowMenu (PausePanel);
	} 

	public void ShowGameFinishedPanel(){
        ZenvirixCMS.Instance.ShowBanner(ZenvirixCMS.cms_banner_id);
        // Resets the heads-up texts so the next round starts blank.
        TimerText.text = "20.00";
		ScoreText.text = "0pts";
		KeysText.text = "0";
		// Zeroing lastKeys lets the first key of the next round trigger the animation in
		// SetKeysText.
		currentKeys = 0;
		lastKeys = 0;
		// Results are committed before the display animation starts, so leaving the panel early
		// keeps them.
		GeneralSettingsScript.AddCoins(CoinsEarned); //Check is it highscore and add coins.
		GeneralSettingsScript.SetPointsForGame (PointsEarned); //Check is it a highscore for any time	
		GeneralSettingsScript.SetKeysForGame (KeysEarned); 
		//Set everything on invisible place, and animate it comming!
		Key1.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		Key2.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		Key3.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		Key4.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		Key5.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		Key6.transform.Find ("Key").localScale = new Vector3 (0, 0, 1);
		ButtonHome.transform.localScale = new Vector3 (0, 0, 1);
		ButtonHome.GetComponent<Button> ().interactable = false;
		ButtonRestart.transform.localScale = new Vector3 (0, 0, 1);
		ButtonRestart.GetComponent<Button> ().interactable = false;
		FinishScoreText.text = string.Empty; //I do not want numbers to be shown at start
		FinishCoinsEarned.text = string.Empty;	//I do not want numbers to be shown at start
		// Pairs of key counts share a message. A value outside 0 to 6 leaves FinishMessage as it
		// was.
		switch (KeysEarned) {
		case 0:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_0;
			break;
		case 1:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_12;
			break;
		case 2:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_12;
			break;
		case 3:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_34;
			break;
		case 4:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_34;
			break;
		case 5:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_56;
			break;
		case 6:
			FinishMessage.text = GlobalConstants.FINISH_TEXT_56;
			break;
		}
		ButtonHome.GetComponent<Button> ().interactable = false;
		ButtonRestart.GetComponent<Button> ().interactable = false;
		gameObject.GetComponent<MenuManager> ().ShowMenu (GameFinishedPanel);
		// The object is moved only if it exists in the scene.
		if (GameObject.Find ("Zmaj1Holder") != null) {
			GameObject.Find ("Zmaj1Holder").transform.localPosition = new Vector3 (0, 8.37f, -10);
		}

		//Ads,, Giving time used count to RATE app plugin;
		try{
			//calling the static method.
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				// Calls the Java method BonusTimeUsedTimes on Unity's current Android activity.
				// Off Android or on any exception, the catch only logs, so the panel flow
				// continues.
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("BonusTimeUsedTimes", BonusTimeUsed);
				}
			}
		}catch{
			Debug.Log ("2 Error contacting Android, RateApp");
		}
		// Zeroed after sending so the next game counts from zero.
		BonusTimeUsed = 0;
		StartCoroutine (AnimateKeys ());
	}

	public void SetTaskObject(Sprite TaskSprite){
		TaskHolder.SetActive (true);
		TaskJewel.GetComponent<Image>().sprite = TaskSprite;
	}

	public void RemoveTaskObject(){
		TaskHolder.SetActive (false);
	}

	/// <summary>
	/// The animation replays only on a change. A count of 2 followed by 2 leaves it still, while 2
	/// followed by 3 plays it.
	/// </summary>
	public void SetKeysText(int keys){
		currentKeys = keys;
		if (lastKeys != currentKeys) {
			KeysText.text = "X " + keys.ToString ();
			KeysImage.GetComponent<Animation> ().Play ();
			lastKeys = currentKeys;
		}
		KeysText.text = "X " + keys.ToString ();
	}

	public void SetTimeText(float time){
		// The "00.00" format pads and rounds, so 5.3 shows "05.30" and 20 shows "20.00".
		TimerText.text = time.ToString ("00.00");
	}

	/// <summary>
	/// Mode 0 selects the normal sprite and 1 the red one. Any other mode leaves the sprite
	/// unchanged.
	/// </summary>
	public void SetTimeColor(int mode){
		switch (mode) {
		case 0:
			TimerImage.sprite = TimerNormal;
			break;
		case 1:
			TimerImage.sprite = TimerRed;
			break;
		}
	}

	public void SetAddTimeText(float sec){
		// Uses the float's default formatting, so 5 shows "+ 5".
		AddTimeText.text = "+ " + sec;
	}

	public void SetScoreText(int score){
		ScoreText.text = score + "pts";
	}

	public void AnimateAddTime(){
		TimeAddImage.GetComponent<Animation> ().Play ();
	}

	public void ShowTutorial(){
		// Stays false until CloseCountdown runs.
		infoClickable = false;
		TutorialPanel.SetActive (true);
	}

	public void CloseTutorial(){
		TutorialPanel.GetComponent<Animation> ().Play ("TutorialOut");
		// The panel is deactivated only after TutorialOut finishes, so the exit animation stays
		// visible.
		StartCoroutine(TutorialOff ());
	}

	IEnumerator TutorialOff(){
		// Waits the exact length of the TutorialOut clip before hiding the panel.
		yield return new WaitForSeconds (TutorialPanel.GetComponent<Animation> ().GetClip("TutorialOut").length);
		TutorialPanel.SetActive (false);
	}

	public void ShowCountdown(){
		// The panel is activated before Play, because an inactive object does not animate.
		CountdownPanel.SetActive (true);
		CountdownPanel.GetComponent<Animation> ().Play ();
	}

	public void CloseCountdown(){
		Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!");
		CountdownPanel.SetActive (false);
		infoClickable = true;
	}

	public void HidePlayButton(){	//When the game is played first time, play buttons needs to hide
		PlayButton.gameObject.SetActive (false);
	}

	public void SetTotalCoinsLeft(){ //Sets total coins on TimeUpPanel
		TotalCoins.text = GeneralSettings.TotalCoins.ToString (); //update text
	}

	public void SetTotalKeysOnFinishPanel(){
		TotalKeysTimeUp.text = "X " + KeysEarned.ToString ();
	}

	public void SetFinishedScoreText(int score){
		FinishScoreText.text = score + " pts";
	}

	public void SetFinishCoinsEarnedText(int coins){
		FinishCoinsEarned.text = coins.ToString ();
	}

	/// <summary>
	/// Refreshes the coin count, and offers the Yes button in place of the promotion button once
	/// coins reach the bonus-time threshold.
	/// </summary>
	public void InAppBought(){	//After inApp purchased and gived
		SetTotalCoinsLeft ();
		if ((GeneralSettings.TotalCoins) >= GlobalConstants.NEEDED_COINS_FOR_BONUS_TIME) {
			PromotionButton.SetActive (false);
			YesButton.SetActive (true);
		}
	}

	public void EndLevelInterstitial() {
        Debug.Log("CMS, show int before");
        ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.cms_end_level_id);
        Debug.Log("CMS, show int after");
	}

	public void PayWoodClick(){
		SoundManager.PlayWoodClickClip ();
	}
}
