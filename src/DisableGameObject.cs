/*
 * Hides this object and lets the game carousel accept clicks again.
 */
using UnityEngine;

public class DisableGameObject : MonoBehaviour
{  
    public void DisableObject()
    {
        gameObject.SetActive(false);
        GameLeftRightMove.clickable = true;
    }
}
