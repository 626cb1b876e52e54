/*
 * A candy that flips between two shared sprites on each tap while the coloring game's timer runs.
 * It stores 1 or 2 in state, then asks the controller's ColorTheCandyScript to recheck every
 * candy.
 */
using UnityEngine;

public class CandyForCollorClass : MonoBehaviour
{
    public static Sprite color1;
    public static Sprite color2;
    private GameObject GameController;
    public int state;
    // Start is called before the first frame update
    void Start()
    {
        GameController = GameObject.Find("GameController");
    }

    void OnMouseDown()
    {
        if (ColorTheCandyScript.timerOn)
        {
            SoundManager.PlayGlassClickClip();
            if (state == 1)
            {
                state = 2;
                gameObject.GetComponent<SpriteRenderer>().sprite = color2;
            }
            else
            {
                state = 1;
                gameObject.GetComponent<SpriteRenderer>().sprite = color1;
            }
            GameController.GetComponent<ColorTheCandyScript>().CheckCandyState();
        }
    }

    /// <summary>
    /// Sets the sprite and state without sound or a state check; any value other than 1 selects
    /// color2 and state 2.
    /// </summary>
    public void colorTheCandy(int color)
    {
        if(color == 1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = color1;
            state = 1;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = color2;
            state = 2;
        }
    }
}
