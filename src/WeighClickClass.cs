/*
 * Handles taps on one weight sack, which must be tapped in weight order. A tap counts only while
 * WeighTheCandyScript.clickable is set and this sack's inOrder equals the shared static
 * inOrderToClick. Sacks are therefore cleared from the lightest (inOrder 0) upward. A correct tap
 * advances that counter, scores and fades the sack out, and the last sack of a level makes the
 * controller build the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeighClickClass : MonoBehaviour {
    private WeighTheCandyScript GameController;
    public TextMesh weighText;
    public TextMesh weighTextShadow;
    public ParticleSystem Particles;
    public int inOrder;

    // Use this for initialization
    void Start () {
        GameController = GameObject.Find("GameController").GetComponent<WeighTheCandyScript>();
    }

    void OnMouseDown()
    {
        if (WeighTheCandyScript.clickable)
        {
            // A wrong sack only plays feedback and leaves the counter as it is, so the player can
            // still tap the right sack afterwards.
            if (this.inOrder == WeighTheCandyScript.inOrderToClick)
            {
                SoundManager.PlayCorrectClip();
                WeighTheCandyScript.inOrderToClick++;
                GameObject.Find("GeneralSettings").GetComponent<GeneralSettings>().AddToAchiNumber(1);
                StartCoroutine(DestroyObject());
                // The counter was already advanced above, so a second tap on this sack during its
                // half-second fade no longer matches and counts as wrong.
                GameController.AddScore();
            } else
            {
                SoundManager.PlayWrongClip();
                SoundManager.Vibrate();
                gameObject.GetComponent<Animation>().Play("WeighWrong");
            }
        }        
    }

    IEnumerator DestroyObject()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
        weighText.gameObject.SetActive(false);
        weighTextShadow.gameObject.SetActive(false);
        Particles.Play();
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);

        // Destroy only takes effect at the end of the frame, so this check still runs. For
        // example, on level 2 with 3 sacks, clearing the third sack makes the counter 3, which
        // equals totalSacks. Level 3 then gets 4 sacks.
        if (WeighTheCandyScript.inOrderToClick == WeighTheCandyScript.totalSacks)
        {
            if (WeighTheCandyScript.currentLevel % 2 == 0)
            {
                WeighTheCandyScript.totalSacks++;
            }
            WeighTheCandyScript.currentLevel++;
            GameController.InstantiateLevel();
        }
    }

    public void TurnClickOn()
    {
    }
}
