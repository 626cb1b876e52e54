/*
 * A sorting box that tests the front candy against its own index when tapped. Its index comes from
 * its object name, Box1 to Box4 giving 0 to 3. A match locks taps, flies the candy into the box,
 * shifts the three waiting candies forward and then has the controller spawn the next candy and
 * score. A mismatch locks taps, vibrates and wiggles the candy. All state passes through the
 * controller's candy list and its static clickable and timerOn flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectBoxClass : MonoBehaviour
{
    private CollecTheCandyScript GameControllerScript;
    private bool move;
    int index = 0;

    private bool instantiate = true;
    // Start is called before the first frame update
    void Start()
    {
        GameControllerScript = GameObject.Find("GameController").GetComponent<CollecTheCandyScript>();
        // A name matching none of the four leaves index at 0.
        if(gameObject.name.Equals("Box1"))
        {
            index = 0;
        }else if(gameObject.name.Equals("Box2"))
        {
            index = 1;
        }else if(gameObject.name.Equals("Box3"))
        {
            index = 2;
        }else if(gameObject.name.Equals("Box4"))
        {
            index = 3;
        }


    }

    void OnMouseDown()
    {
        if (CollecTheCandyScript.clickable)
        {
            // Only entry 0 is ever tested, whichever candy the player looks at.
            GameObject clickedCandy = (GameObject)GameControllerScript.InstantiatedCandies[0];
            if(clickedCandy != null)
            {
                if (clickedCandy.GetComponent<CollectCandyClass>().GoesInBox == index)
                {
                    // Taps lock before the animations so a second tap cannot sort the same candy
                    // twice.
                    CollecTheCandyScript.clickable = false;
                    if (index == 0)
                    {
                        clickedCandy.GetComponent<Animation>().Play("Box1Anim");
                    }
                    else if(index == 1)
                    {
                        // Box index 1 also adds one to an achievement counter.
                        GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
                        clickedCandy.GetComponent<Animation>().Play("Box2Anim");
                    }
                    else if (index == 2)
                    {
                        clickedCandy.GetComponent<Animation>().Play("Box3Anim");
                    }
                    else if (index == 3)
                    {
                        clickedCandy.GetComponent<Animation>().Play("Box4Anim");
                    }
                    Debug.Log("JESTEEEEE");
                    StartCoroutine(destroyCandy(clickedCandy));
                    MoveCandies();
                }
                else
                {
                    Debug.Log("NIJEEEEE");
                     // Taps stay locked here; this method never re-enables them after a wrong box.
                     CollecTheCandyScript.clickable = false;
                     SoundManager.Vibrate();
                     clickedCandy.GetComponent<Animation>().Play("CandyWiggle");
                }
            }
        }
    }



    /// <summary>
    /// Entries 1 to 3 must exist; each plays a move clip one slot forward, and only after the Move3
    /// clip's length is a new candy spawned.
    /// </summary>
    void MoveCandies()
    {
        GameObject candy2 = (GameObject)GameControllerScript.InstantiatedCandies[1];
        candy2.GetComponent<Animation>().Play("Move3");

        GameObject candy3 = (GameObject)GameControllerScript.InstantiatedCandies[2];
        candy3.GetComponent<Animation>().Play("Move2");

        GameObject candy4 = (GameObject)GameControllerScript.InstantiatedCandies[3];
        candy4.GetComponent<Animation>().Play("Move1");

        StartCoroutine(CreateNewCandy(candy2));

    }

    IEnumerator destroyCandy(GameObject obj)
    {
        // The wait uses Box1Anim's length for every box.
        yield return new WaitForSeconds(obj.GetComponent<Animation>().GetClip("Box1Anim").length);
        Destroy(obj);
        move = true;
        instantiate = true;
        // Taps come back only while the timer runs, so a paused or finished game stays locked.
        if (CollecTheCandyScript.timerOn)
        {
            CollecTheCandyScript.clickable = true;
        }
    }

    IEnumerator CreateNewCandy(GameObject obj)
    {
        // The tapped candy's list entry stays at index 0 until InstantiateNewCandy removes it
        // after this wait.
        yield return new WaitForSeconds(obj.GetComponent<Animation>().GetClip("Move3").length);
        GameControllerScript.InstantiateNewCandy();
    }
}
