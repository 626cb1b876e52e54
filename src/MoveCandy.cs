/*
 * Lets the player drag one candy with a finger and decides, on release, whether it landed on its
 * own frame. OnDrag starts a drag only on DragObject, moves the candy under the finger, and on
 * release reads the static flags UklapaSe and Reseno1..Reseno5. OnCollisionEnter and
 * OnCollisionExit set those flags while a candy touches a frame named Ram1..Ram5. A match snaps
 * the candy onto its frame, locks it, adds score and calls CheckIfIsEnd; a miss returns it to the
 * point given by SetStartPosition. The flags are static, so every candy instance reads and writes
 * the same set.
 */
using UnityEngine;

public class MoveCandy : MonoBehaviour
{
    /// <summary>
    /// Looked up by name once in Awake and reused for scoring and for clearing the round, so the
    /// scene needs an object named GameController when this script wakes.
    /// </summary>
    private GameObject GameController;
    public GameObject DragObject;
    private string clickedOn = string.Empty;
    /// <summary>
    /// Index of the finger that owns the current drag, with -1 meaning none; only later phases from
    /// that same finger move or drop the candy.
    /// </summary>
    private int dragFingerIndex = -1;
    //UKLAPA SE
    public static bool UklapaSe;
    //RESENO
    public static bool Prva = true;
    /// <summary>
    /// Together with Prva, there is one flag per slot from 1 to 5, all starting true; a slot's flag
    /// is set false when its candy snaps onto its frame, which stops any further moves for that
    /// candy, and nothing here sets it back to true.
    /// </summary>
    public static bool Druga = true;
    public static bool Treca = true;
    public static bool Cetvrta = true;
    public static bool Peta = true;
    /// <summary>
    /// Reseno1..Reseno5 are true while candy N touches frame Ram N, set by OnCollisionEnter and
    /// cleared by OnCollisionExit; CheckIfIsEnd treats them as the set of solved slots.
    /// </summary>
    public static bool Reseno1;
    public static bool Reseno2;
    public static bool Reseno3;
    public static bool Reseno4;
    public static bool Reseno5;

    /// <summary>
    /// Where the candy goes back to after a miss; it is written to localPosition, so it is in the
    /// parent's space, not world space.
    /// </summary>
    Vector3 StartPositionOfObject;
    void Awake()
    {
        GameController = GameObject.Find("GameController");
    }
    /// <summary>
    /// Must be called before the first wrong drop; until then a miss sends the candy to the default
    /// zero vector.
    /// </summary>
    public void SetStartPosition(Vector3 vector)
    {
        StartPositionOfObject = vector;
        Debug.Log(gameObject.name + ", position = " + StartPositionOfObject);
    }
    private void OnDrag(DragGesture gesture)
    {
        // While clickable is false, every phase is ignored, including the release, so
        // dragFingerIndex keeps whatever value it had.
        if (MatchTheCandyScript.clickable)
        {

            // fetch currently processed finger
            FingerGestures.Finger finger = gesture.Fingers[0]; // first finger involved in the gesture (for multi-finger gestures, use gesture.Fingers[i] to access individual fingers)
            // OnDrag event ?
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                // A drag that starts on another object returns before it claims the finger, so
                // this script never follows it.
                if (gesture.Selection != DragObject)
                    return;
                Debug.Log("Poceo Drag");
                // Hides the shadow while the candy is held by setting alpha to 0; a miss sets it
                // back to 177.
                DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
                dragFingerIndex = finger.Index;
            }
            else if (finger.Index == dragFingerIndex)
            {
                // Updated phases move the candy; any other phase after Started, such as ended or
                // cancelled, is handled as the drop.
                if (gesture.Phase == ContinuousGesturePhase.Updated)
                {
                    // Each branch moves the candy only while its slot flag is true, so a candy
                    // that has snapped stays on its frame. The point where the finger's ray meets
                    // z 0 is used for x and y, with z fixed at -2.
                    if (DragObject.gameObject.name == "ObjekatZaPrevlacenje1" && Prva == true)
                    {
                        DragObject.transform.position = new Vector3(GetWorldPos(gesture.Position).x, GetWorldPos(gesture.Position).y, -2);

                    }
                    else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje2" && Druga == true)
                    {
                        DragObject.transform.position = new Vector3(GetWorldPos(gesture.Position).x, GetWorldPos(gesture.Position).y, -2);

                    }
                    else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje3" && Treca == true)
                    {
                        DragObject.transform.position = new Vector3(GetWorldPos(gesture.Position).x, GetWorldPos(gesture.Position).y, -2);

                    }
                    else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje4" && Cetvrta == true)
                    {
                        DragObject.transform.position = new Vector3(GetWorldPos(gesture.Position).x, GetWorldPos(gesture.Position).y, -2);

                    }
                    else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje5" && Peta == true)
                    {
                        DragObject.transform.position = new Vector3(GetWorldPos(gesture.Position).x, GetWorldPos(gesture.Position).y, -2);

                    }
                }
                else
                {
                    // UklapaSe holds the result of the most recent collision event; because it is
                    // static, any candy's collision can have set it.
                    if (UklapaSe == true)
                    {

                        SoundManager.PlayDropClip();
                        Debug.Log("UKLAPA SE");
                        // The slot is picked from the shared flags, not from DragObject's name:
                        // the first slot with Reseno true and its lock flag still true wins.
                        // Example: candy 2 over Ram2 gives Reseno2 true and Druga true, so the
                        // candy moves to Ram2 and Druga becomes false.
                        if (Reseno1 == true && Prva == true)
                        {
                            // Puts the candy at the frame's x and y, with z 0.5 lower than the
                            // frame's.
                            DragObject.transform.position = new Vector3(GameObject.Find("Ram1").transform.position.x, GameObject.Find("Ram1").transform.position.y, GameObject.Find("Ram1").transform.position.z - 0.5f);
                            Prva = false;
                            GameController.GetComponent<MatchTheCandyScript>().AddScore();
                        }
                        else if (Reseno2 == true && Druga == true)
                        {
                            DragObject.transform.position = new Vector3(GameObject.Find("Ram2").transform.position.x, GameObject.Find("Ram2").transform.position.y, GameObject.Find("Ram2").transform.position.z - 0.5f);
                            Druga = false;
                            GameController.GetComponent<MatchTheCandyScript>().AddScore();
                        }
                        else if (Reseno3 == true && Treca == true)
                        {
                            DragObject.transform.position = new Vector3(GameObject.Find("Ram3").transform.position.x, GameObject.Find("Ram3").transform.position.y, GameObject.Find("Ram3").transform.position.z - 0.5f);
                            Treca = false;
                            GameController.GetComponent<MatchTheCandyScript>().AddScore();
                        }
                        else if (Reseno4 == true && Cetvrta == true)
                        {
                            DragObject.transform.position = new Vector3(GameObject.Find("Ram4").transform.position.x, GameObject.Find("Ram4").transform.position.y, GameObject.Find("Ram4").transform.position.z - 0.5f);
                            Cetvrta = false;
                            GameController.GetComponent<MatchTheCandyScript>().AddScore();
                        }
                        else if (Reseno5 == true && Peta == true)
                        {
                            DragObject.transform.position = new Vector3(GameObject.Find("Ram5").transform.position.x, GameObject.Find("Ram5").transform.position.y, GameObject.Find("Ram5").transform.position.z - 0.5f);
                            Peta = false;
                            GameController.GetComponent<MatchTheCandyScript>().AddScore();
                        }
                        // Cleared after every match so the next drop counts as a miss unless a new
                        // collision sets the flag again; completion is checked only after the slot
                        // is locked.
                        UklapaSe = false;
                        CheckIfIsEnd();
                        

                    }

                    else if (UklapaSe == false)
                    {

                        SoundManager.PlayWrongClip();
                        SoundManager.Vibrate();
                        Debug.Log("NE  UKLAPA SE");

                        // Sends the candy back only while its own Reseno flag is false; its shadow
                        // returns to alpha 177 and its start point is logged.
                        if (DragObject.gameObject.name == "ObjekatZaPrevlacenje1" && Reseno1 == false)
                        {
                            DragObject.transform.localPosition = StartPositionOfObject;
                            DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 177);
                            Debug.Log(DragObject.gameObject.name + ", pos after miss = " + StartPositionOfObject);
                        }
                        else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje2" && Reseno2 == false)
                        {
                            DragObject.transform.localPosition = StartPositionOfObject;
                            DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 177);
                            Debug.Log(DragObject.gameObject.name + ", pos after miss = " + StartPositionOfObject);
                        }
                        else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje3" && Reseno3 == false)
                        {
                            DragObject.transform.localPosition = StartPositionOfObject;
                            DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 177);
                            Debug.Log(DragObject.gameObject.name + ", pos after miss = " + StartPositionOfObject);
                        }
                        else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje4" && Reseno4 == false)
                        {
                            DragObject.transform.localPosition = StartPositionOfObject;
                            DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 177);
                            Debug.Log(DragObject.gameObject.name + ", pos after miss = " + StartPositionOfObject);
                        }
                        else if (DragObject.gameObject.name == "ObjekatZaPrevlacenje5" && Reseno5 == false)
                        {
                            DragObject.transform.localPosition = StartPositionOfObject;
                            DragObject.transform.Find("Candy1(Clone)/Shadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 177);
                            Debug.Log(DragObject.gameObject.name + ", pos after miss = " + StartPositionOfObject);
                        }


                        
                    }
                    // Drops the finger claim for both a match and a miss, so the next Started
                    // phase can claim a finger again.
                    dragFingerIndex = -1;
                }
            }
        }
    }
    /// <summary>
    /// Unity calls this only for 3D colliders where at least one side has a Rigidbody. Only the
    /// pair candy N and frame N sets the flags; touching any other frame changes nothing, so the
    /// drop takes the miss path.
    /// </summary>
    void OnCollisionEnter(Collision otherObject)
    {
        if (MatchTheCandyScript.clickable)
        {

            if (otherObject.gameObject.name == "Ram1")
            {
                if (DragObject.gameObject.name == "ObjekatZaPrevlacenje1")
                {
                    UklapaSe = true;
                    Reseno1 = true;
                    Debug.Log("POGODJEN OBJ 1");
                }
            }
            else if (otherObject.gameObject.name == "Ram2")
            {
                if (DragObject.gameObject.name == "ObjekatZaPrevlacenje2")
                {
                    UklapaSe = true;
                    Reseno2 = true;
                    Debug.Log("POGODJEN OBJ 2");

                }
            }
            else if (otherObject.gameObject.name == "Ram3")
            {
                if (DragObject.gameObject.name == "ObjekatZaPrevlacenje3")
                {
                    UklapaSe = true;
                    Reseno3 = true;
                    Debug.Log("POGODJEN OBJ 3");

                }
            }
            else if (otherObject.gameObject.name == "Ram4")
            {
                if (DragObject.gameObject.name == "ObjekatZaPrevlacenje4")
                {
                    UklapaSe = true;
                    Reseno4 = true;
                    Debug.Log("POGODJEN OBJ 4");
                }
            }
            else if (otherObject.gameObject.name == "Ram5")
            {
                if (DragObject.gameObject.name == "ObjekatZaPrevlacenje5")
                {
                    UklapaSe = true;
                    Reseno5 = true;
                    Debug.Log("POGODJEN OBJ 5");
                }
            }
        }
    }
    /// <summary>
    /// Unlike OnCollisionEnter, this runs even when clickable is false. Leaving its own frame
    /// clears both flags, so a candy dragged across Ram N and off it again before release counts as
    /// a miss.
    /// </summary>
    void OnCollisionExit(Collision otherObject)
    {
        if (otherObject.gameObject.name == "Ram1")
        {
            if (DragObject.gameObject.name == "ObjekatZaPrevlacenje1")
            {
                UklapaSe = false;
                Reseno1 = false;
            }
        }
        else if (otherObject.gameObject.name == "Ram2")
        {
            if (DragObject.gameObject.name == "ObjekatZaPrevlacenje2")
            {
                UklapaSe = false;
                Reseno2 = false;
            }
        }
        else if (otherObject.gameObject.name == "Ram3")
        {
            if (DragObject.gameObject.name == "ObjekatZaPrevlacenje3")
            {
                UklapaSe = false;
                Reseno3 = false;
            }
        }
        else if (otherObject.gameObject.name == "Ram4")
        {
            if (DragObject.gameObject.name == "ObjekatZaPrevlacenje4")
            {
                UklapaSe = false;
                Reseno4 = false;
            }
        }
        else if (otherObject.gameObject.name == "Ram5")
        {
            if (DragObject.gameObject.name == "ObjekatZaPrevlacenje5")
            {
                UklapaSe = false;
                Reseno5 = false;
            }
        }

    }
    // converts the input position from screen space to world space
    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        // The Vector2 becomes a Vector3 with z 0, which ScreenPointToRay reads as a point on the
        // camera's near side.
        Ray ray = Camera.main.ScreenPointToRay(screenPos);// ScreenPointToRay() needs a 3-dimensional point
        // Solves origin.z + t * direction.z = 0 for t. For example, an origin z of -10 and a
        // direction z of 1 give t = 10, which is the point where the ray crosses z 0.
        float dist = -ray.origin.z / ray.direction.z; // NOTE: vertical plane position is located at z = 0
        return ray.GetPoint(dist);
    }
    public void CheckIfIsEnd()
    {
        Debug.Log(Reseno1 +", "+ Reseno2 + ", , " + Reseno3 + ", "+ Reseno4 + ", " + Reseno5);

        // The mode sets how many slots must be solved: mode 1 needs slots 1 to 3, mode 2 needs 1
        // to 4 and mode 3 needs all five. Any other mode value never ends the round here. The
        // non-short-circuit & gives the same result as &&.
        if (MatchTheCandyScript.mode == 1)
        {
            if (Reseno1 & Reseno2 & Reseno3)
            {
                SoundManager.PlayCorrectClip();
                
                // The round ends by clearing the objects through PositionAndInstantiate on
                // GameController and then adding 1 through GeneralSettings, found by name.
                GameController.GetComponent<PositionAndInstantiate>().DestroyObjects();
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);


            }
        }
        else if (MatchTheCandyScript.mode == 2)
        {
            // Mode 2 also needs slot 4, with the same sound, clear and progress steps.
            if (Reseno1 & Reseno2 & Reseno3 & Reseno4)
            {
                SoundManager.PlayCorrectClip();
                GameController.GetComponent<PositionAndInstantiate>().DestroyObjects();
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
            }
        }
        else if (MatchTheCandyScript.mode == 3)
        {
            // Mode 3 needs all five Reseno flags before it ends the round.
            if (Reseno1 & Reseno2 & Reseno3 & Reseno4 & Reseno5)
            {
                SoundManager.PlayCorrectClip();
                GameController.GetComponent<PositionAndInstantiate>().DestroyObjects();
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);

            }
        }


        }
}
