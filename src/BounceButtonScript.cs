/*
 * Turns a press on one of three throw buttons into a throw. While BounceTheCandyScript.clickable
 * is set, it plays the ZmajRukeBaca animation on Ruke2Holder, passes the button's number to the
 * controller's Bounce, and hides that button's shadow so it looks pressed. Releasing the mouse
 * brings back all three shadows.
 */
using UnityEngine;

public class BounceButtonScript : MonoBehaviour
{
    private GameObject Shadow1;
    private GameObject Shadow2;
    private GameObject Shadow3;
    private GameObject ZmajRuke;

    /// <summary>
    /// The lookups run once, so each buttonBounceN object must have a BrickShadow child when the
    /// scene starts.
    /// </summary>
    private void Start(){
        ZmajRuke = GameObject.Find("Ruke2Holder");
        Shadow1=GameObject.Find("buttonBounce1/BrickShadow");
        Shadow2=GameObject.Find("buttonBounce2/BrickShadow");
        Shadow3=GameObject.Find("buttonBounce3/BrickShadow");
    }

	private void OnMouseDown(){
            if (BounceTheCandyScript.clickable)
            {
                // The button number comes from the object name, and any name other than
                // buttonBounce1 or buttonBounce2 counts as button 3.
                if (this.gameObject.name.Equals("buttonBounce1"))
                {
                    ZmajRuke.GetComponent<Animation>().Play("ZmajRukeBaca");
                    GameObject.Find("GameController").GetComponent<BounceTheCandyScript>().Bounce(1);
                    Shadow1.SetActive(false);
                }
                else if (this.gameObject.name.Equals("buttonBounce2"))
                {
                    ZmajRuke.GetComponent<Animation>().Play("ZmajRukeBaca");
                    GameObject.Find("GameController").GetComponent<BounceTheCandyScript>().Bounce(2);
                    Shadow2.SetActive(false);
                }
                else
                {
                    ZmajRuke.GetComponent<Animation>().Play("ZmajRukeBaca");
                    GameObject.Find("GameController").GetComponent<BounceTheCandyScript>().Bounce(3);
                    Shadow3.SetActive(false);
                }
            }

    }

    private void OnMouseUp()
    {
        Shadow1.SetActive(true);
        Shadow2.SetActive(true);
        Shadow3.SetActive(true);
    }
}
