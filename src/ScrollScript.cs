/*
 * Turns a horizontal swipe across this object's collider into a left or right move on the
 * MoveCenter object, and blocks game selection clicks from press to release.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour
{
    bool dragOn;
    float startPosition;
    float endPosition;
    int offset = 150;

    void OnMouseDown()
    {
        startPosition = Input.mousePosition.x;
        Debug.Log("Drag Started, " + startPosition);
        GameSelectionScript.clickable = false;
    }
    void OnMouseUp()
    {
        endPosition = Input.mousePosition.x;
        Debug.Log("Drag Stopped, " + endPosition);

        // Positions are screen pixels. A start of 600 and an end of 400 gives 200, which is above
        // 150, so it counts as a left swipe. Movement of 150 pixels or less either way moves
        // nothing, but clicking is still re-enabled afterwards.
        if (startPosition - endPosition > offset)
        {
            GameObject.Find("MoveCenter").GetComponent<GameLeftRightMove>().LeftButtonMove();
        }
        else if (startPosition - endPosition < -offset)
        {
            GameObject.Find("MoveCenter").GetComponent<GameLeftRightMove>().RightButtonMove();
        }
        GameSelectionScript.clickable = true;

    }
    void OnMouseDrag()
    {
    }
}
