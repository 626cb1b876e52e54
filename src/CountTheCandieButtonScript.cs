/*
 * Answer button for a counting game. A press whose number label equals
 * CountTheCandieScript.totalCandies advances the level; a wrong press plays sound, vibration and a
 * shake. Presses are ignored while the static clickable flag is false.
 */
using System.Collections;
using UnityEngine;

public class CountTheCandieButtonScript : MonoBehaviour {

    CountTheCandieScript GameController;
    GameObject WrongAnswer;

    // Use this for initialization
    void Start () {
        GameController = GameObject.Find("GameController").GetComponent<CountTheCandieScript>();
        WrongAnswer = GameObject.Find("WrongAnswer");
    }

    void OnMouseDown()
    {
        if (CountTheCandieScript.clickable)
        {
            // Hides the shadow while pressed, and OnMouseUp restores it. The label text must parse
            // as an integer.
            gameObject.transform.Find("BrickShadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
            if (CountTheCandieScript.totalCandies == int.Parse(gameObject.transform.Find("NumberText").GetComponent<TextMesh>().text))
            {
                SoundManager.PlayCorrectClip();
                // Blocks further presses before the next level is built.
                CountTheCandieScript.clickable = false;
                CountTheCandieScript.currentLevel++;
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
                GameController.InstantiateLevel();
            }
            else
            {
                SoundManager.PlayWrongClip();
                SoundManager.Vibrate();
                gameObject.GetComponent<Animation>().Play();
            }
        }
    }

    void OnMouseUp()
    {
        gameObject.transform.Find("BrickShadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Plays the wrong-answer animation, waits one second, then rebuilds the level.
    /// </summary>
    IEnumerator WaitForAnim()
    {
        WrongAnswer.GetComponent<Animation>().Play("WrongAnswer");
        yield return new WaitForSeconds(1f);
        GameController.InstantiateLevel();
    }
}
