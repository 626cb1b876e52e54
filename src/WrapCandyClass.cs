/*
 * Handles taps on one jewel in the find-the-candy game, where only jewels marked isForSearch
 * count. A correct tap scores at once, plays the jewel's exit animation and then hides it. The
 * controller's candyForSearchNumber is lowered as each jewel goes. When the last target is gone,
 * the level number goes up and the controller builds the next level. Taps on other jewels play the
 * wrong-answer feedback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WrapCandyClass : MonoBehaviour {
    Transform TransformLocation;
    private WrapTheCandyScript GameController;
    public bool isForSearch;
    // Set on the tap that finds this jewel, so taps during its exit count nothing; each new
    // level clears it.
    public bool clickedOnCandy;
    private bool move = false;

    // Use this for initialization
    void Start()
    {
        GameController = GameObject.Find("GameController").GetComponent<WrapTheCandyScript>();
    }

    void OnMouseDown()
    {
        if (WrapTheCandyScript.clickable && !clickedOnCandy)
        {
            if (isForSearch)
            {
                clickedOnCandy = true;
                if (WrapTheCandyScript.isDiamondForAchi)
                {
                    Debug.Log("DIAMOND SHAPE!!");
                    GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
                }
                SoundManager.PlayGlassClickClip();
                // The jewel is deactivated rather than destroyed, so the same object stays in the
                // scene after the level.
                StartCoroutine(DestroyCandy());
            } else
            {
                SoundManager.PlayWrongClip();
                SoundManager.Vibrate();
                gameObject.GetComponent<Animation>().Play("FindWrong");
            }
        }        
    }

    IEnumerator DestroyCandy()
    {
        // The score goes up at the start of the exit, before the animation wait, not after the
        // jewel disappears.
        GameController.AddScore();
        gameObject.GetComponent<Animation>().Play("CandyOut");
        gameObject.transform.Find("JewelShine").GetComponent<JewelShineScript>().StopShine();

        yield return new WaitForSeconds(gameObject.GetComponent<Animation>().GetClip("CandyOut").length);
        // The count is lowered only after the CandyOut clip has finished. The level therefore
        // advances after the last jewel's exit has played out.
        GameController.candyForSearchNumber--;
        gameObject.SetActive(false);

        // For example, with two targets, the first exit brings the count to 1 and the second to 0,
        // which starts the next level.
        if (GameController.candyForSearchNumber == 0)
        {
            SoundManager.PlayCorrectClip();
            WrapTheCandyScript.currentLevel++;
            GameController.InstantiateLevel();
        }
    }
}
