/*
 * Handles taps on one candy or bomb in the blasting game, working through the static state of
 * ExplodeTheCandyScript and the one on the object named GameController. A correct candy adds
 * score, lowers the shared candy count and plays its exit clip before it is destroyed; when the
 * count reaches zero the next level is built. A wrong candy or a bomb locks input and plays an
 * animation, and a bomb also marks the game as exploded. EndGame forwards the end of the game to
 * the controller, and ClickOn reopens taps while the clock runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplodeTheCandyClass : MonoBehaviour {

    /// <summary>
    /// Set by ExplodeTheCandyScript when it builds the board.
    /// </summary>
    public bool IsCorrectCandy;
    // Set on the first correct tap, so taps during the destroy animation count nothing.
    bool clickedOnCandy;

    /// <summary>
    /// Object named GameController, expected to carry ExplodeTheCandyScript.
    /// </summary>
    private GameObject GameController;


	// Use this for initialization
	void Start () {
        GameController = GameObject.Find("GameController");
	}

    void OnMouseDown()
    {
        // Taps count only while the shared lock is open.
        if (ExplodeTheCandyScript.clickable == true)
        {
            //Check if jewel
            if (gameObject.tag.Equals("ExplodeCandy"))
            {
                //If it is the one we are looking for
                if (IsCorrectCandy == true && !clickedOnCandy)
                {
                    clickedOnCandy = true;
                    SoundManager.PlayGlassClickClip();
                    GameController.GetComponent<ExplodeTheCandyScript>().AddScore();
                    ExplodeTheCandyScript.totalCandies -= 1;

                    StartCoroutine(DestroyJewel());
                    


                    // With 3 correct candies, the third tap brings the count from 1 to 0, locks
                    // taps and builds the next level.
                    if (ExplodeTheCandyScript.totalCandies == 0)
                    {
                        ExplodeTheCandyScript.clickable = false;
                        ExplodeTheCandyScript.currentLevel += 1;
                        GameController.GetComponent<ExplodeTheCandyScript>().InstantiateLevel();
                        SoundManager.PlayCorrectClip();
                    }

                }
                else if (IsCorrectCandy == false)
                {
                    // Taps stay locked after a wrong candy until ClickOn runs with the clock on.
                    SoundManager.PlayWrongClip();
                    SoundManager.Vibrate();
                    ExplodeTheCandyScript.clickable = false;
                    gameObject.GetComponent<Animation>().Play("WrongCandy");
                }
            }
            //Check if bomb
            else if (gameObject.tag.Equals("ExplodeBomb"))
            {
                SoundManager.PlayExplosionClip();
                SoundManager.Vibrate();
                ExplodeTheCandyScript.clickable = false;

                ExplodeTheCandyScript.timerOn = false;
                gameObject.GetComponent<Animation>().Play("BombExplode");
                // Makes EndGame choose the bomb ending over the time-up panel.
                ExplodeTheCandyScript.bombExploded = true;

                //Add to Achi no.1!
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
            }
        }
        
    }

    IEnumerator DestroyJewel()
    {
        gameObject.GetComponent<Animation>().Play("JewelOutExplode");

        yield return new WaitForSeconds(gameObject.GetComponent<Animation>().GetClip("JewelOutExplode").length);

        Destroy(gameObject);
    }

    public void EndGame()
    {
        GameController.GetComponent<ExplodeTheCandyScript>().EndGame();
    }

    /// <summary>
    /// Reopens taps only while the clock runs, so a paused or finished game stays locked.
    /// </summary>
    public void ClickOn()
    {
        if (ExplodeTheCandyScript.timerOn == true)
        {
            ExplodeTheCandyScript.clickable = true;
        }
        
    }
}
