/*
 * Clears CanvasMenuScript.isAchiOn, which lets the jewel game show its time-up panel afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchiOnOffScript : MonoBehaviour
{
    public void AchiOnOff()
    {
        CanvasMenuScript.isAchiOn=false;
    }
}
