using UnityEngine;

public class CollectCandyClass : MonoBehaviour
{
    private GameObject GameController;
    public int GoesInBox;
    // Start is called before the first frame update
    void Start()
    {
        GameController = GameObject.Find("GameController");
        gameObject.GetComponent<SpriteRenderer>().sprite = CollecTheCandyScript.CandyStyle[GoesInBox];
    }

    /// <summary>
    /// Called from an animation event to re-enable taps after a wrong-tap wiggle, only while the
    /// timer runs.
    /// </summary>
    public void turnClickOn()
    {
        if (CollecTheCandyScript.timerOn)
        {
            CollecTheCandyScript.clickable = true;
        }
    }

    public void ThrowSound()
    {
        SoundManager.PlayThrowClip();
    }

    public void CorrectSound()
    {
        SoundManager.PlayCorrectClip();
    }


    public void WrongSound()
    {
        SoundManager.PlayWrongClip();
    }
}
