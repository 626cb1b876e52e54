/*
 * Drives a jewel's shine through two Animator integer parameters and shows a matching shadow
 * sprite on the child named JewelShadow. SetShine picks the jewel and one of two random states and
 * makes the shadow opaque. StopShine makes the shadow transparent and sets the jewel parameter to
 * 0.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class JewelShineScript : MonoBehaviour
{

    private int randomState;
    private int jewelNumberHash;
    private int randomRange;

    public Sprite[] Shadows;


    void Awake()
    {
        // The parameter hashes are computed once here, so SetShine and StopShine avoid string
        // lookups.
        randomState = Animator.StringToHash("RandomState");
        jewelNumberHash = Animator.StringToHash("JewelNumber");

    }

    public void SetShine(int jewelNumber)
    {
	    // The integer overload excludes its upper bound, so this yields 1 or 2.
	    randomRange = UnityEngine.Random.Range(1, 3);
        
        gameObject.GetComponent<Animator>().SetInteger(jewelNumberHash, jewelNumber);
        gameObject.GetComponent<Animator>().SetInteger(randomState, randomRange);

        gameObject.transform.Find("JewelShadow").GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255) ;
        // jewelNumber is one-based: 1 selects Shadows[0], and 0 or a number past the array length
        // throws.
        gameObject.transform.Find("JewelShadow").GetComponent<SpriteRenderer>().sprite = Shadows[jewelNumber - 1] ;
    }

    public void StopShine()
    {
        gameObject.transform.Find("JewelShadow").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
        gameObject.GetComponent<Animator>().SetInteger(jewelNumberHash, 0);
    }
}
