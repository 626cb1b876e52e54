/*
 * Drives one tappable candy in the smash game. SetStyle picks a random sprite and allows one tap
 * again. A tap while the timer runs is a hit or a miss, depending on isUp. A hit plays the Smash
 * animation and notifies the SmashTheCandyScript controller, while a miss vibrates and plays the
 * animation on the matching Miss object. SetListElementToFalse clears this candy's slot in the
 * controller's static flags and ActiveObjectList, hides the candy and asks the controller to set
 * up the next level.
 */
using UnityEngine;

public class SmashObjectClass : MonoBehaviour
{

    public int index;
    bool objectClicked;
    public bool isUp;
    public Sprite[] CandyStyles;
    SmashTheCandyScript GameController;
    public int objectNumber;


    void Start()
    {
        GameController = GameObject.Find("GameController").GetComponent<SmashTheCandyScript>();
    }

    public void SetStyle()
    {
        // The integer overload of Random.Range excludes its maximum, so any index from 0 to Length
        // minus 1 can be picked; an empty array would throw.
        int numberOfStyles = Random.Range(0, CandyStyles.Length);
        this.gameObject.GetComponent<SpriteRenderer>().sprite = CandyStyles[numberOfStyles];
        objectClicked = false;
    }

    void OnMouseDown()
    {
        // One tap per appearance: both a hit and a miss lock further taps until SetStyle is called
        // again. Taps count only while the timer runs.
        if (!objectClicked && SmashTheCandyScript.timerOn)
        {
            if (isUp)
            {
                SoundManager.PlayCorrectClip();
                objectClicked = true;
                // Every hit passes 1 to AddToAchiNumber on the GeneralSettings object.
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
                this.gameObject.GetComponent<Animation>().Play("Smash");
                GameController.SmashCandie();
			
            }
            else
            {
                SoundManager.PlayWrongClip();
                objectClicked = true;
                SoundManager.Vibrate();
                Debug.Log("MISS!!! " + index);
                // The marker is found by name, so for index 2 an object called Miss2 must exist
                // and be active in the scene.
                GameObject.Find("Miss" + index).GetComponent<Animation>().Play();
            }

        }
    }

    void SetIsUp()
    {
        isUp = true;
    }

    void SetisDown()
    {
        isUp = false;
    }

    /// <summary>
    /// An objectNumber other than 1, 2 or 3 leaves the static flags alone, but the object is still
    /// hidden and its list slot cleared.
    /// </summary>
    void SetListElementToFalse()
    {
        if (objectNumber == 1)
        {
            SmashTheCandyScript.objectOne = false;

        }
        else if (objectNumber == 2)
        {
            SmashTheCandyScript.objectTwo = false;

        }
        else if (objectNumber == 3)
        {
            SmashTheCandyScript.objectThree = false;
        }
        this.gameObject.SetActive(false);
        GameController.ActiveObjectList[index] = false;
        // The slot is set to false before this call, so the controller already sees this index as
        // inactive when it runs.
        GameController.InstantiateLevel();

    }
}
