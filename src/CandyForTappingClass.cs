/*
 * Makes a gem that breaks after several taps. Hardness starts at the sprite count, and each tap
 * while TapTheCandyScript's timer runs lowers it and shows a more cracked sprite. The last tap
 * plays the break; DestroyObject then removes the gem, scores it and spawns the next level when no
 * gems are left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CandyForTappingClass : MonoBehaviour
{
    public Sprite[] candySprite;
    int hardness;
    int type;
    bool clickedOnCandy;

	// Use this for initialization
	void Start ()
    {
        hardness = candySprite.Length;
        // type keeps the starting hardness, and gems with two sprites add to the achievement count
        // when broken.
        type = hardness;
        this.gameObject.GetComponent<SpriteRenderer>().sprite = candySprite[hardness -1];
	}

    void OnMouseDown()
    {
        Debug.Log("CANDY TAP "+this.gameObject.name);

        if (TapTheCandyScript.timerOn) {
			// With 3 sprites, two taps crack the gem (showing sprites 2 then 1), and the third tap
			// breaks it.
			if (hardness > 1) {
				hardness--;
				//Play glass click sound
				SoundManager.PlayGlassClickClip ();
				this.gameObject.transform.Find ("CrackParticles").GetComponent<ParticleSystem> ().Play ();
				this.gameObject.GetComponent<SpriteRenderer> ().sprite = candySprite [hardness - 1];
			}

			else if (hardness == 1 && !clickedOnCandy) {
				//Play candy break clip
				SoundManager.PlayBreakingGlassClip ();
				// Guards against repeat taps during the 0.2 s before the gem is destroyed.
				clickedOnCandy = true;

				if (type == 2) {
					GameObject.Find ("GeneralSettings").GetComponent<GeneralSettings> ().AddToAchiNumber (1);
				}
				this.gameObject.GetComponent<Animation> ().Play ("Break");
				this.gameObject.transform.Find ("CrackParticles").GetComponent<ParticleSystem> ().Play ();
				StartCoroutine (DestroyObject ());

			}
		}
    }

   

    IEnumerator DestroyObject()
    {
        // Destroy takes effect at the end of the frame, so the count, score and next-level check
        // still run. The level advances only when the static count reaches zero.
        yield return new WaitForSeconds(0.2f);
        Destroy(this.gameObject);
        TapTheCandyScript.totalCandies--;
        GameObject.Find("GameController").GetComponent<TapTheCandyScript>().AddScore();
        if (TapTheCandyScript.totalCandies == 0)
        {
            TapTheCandyScript.currentLevel++;
            GameObject.Find("GameController").GetComponent<TapTheCandyScript>().InstantiateLevel(TapTheCandyScript.currentLevel);
        }
    }
}
