/*
 * Gives each spawned jewel a random sprite and offers the throw, correct and wrong sounds from
 * SoundManager as public methods.
 */
using UnityEngine;

public class CandyObject : MonoBehaviour {

    public Sprite[] sprites;

	// Use this for initialization
	void Start () 
    {
        // The int overload excludes the upper bound, so the index is always valid.
        int spriteNumber = Random.Range(0, this.sprites.Length);
        this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[spriteNumber];
	}
	
    public void ThrowSound()
    {
        SoundManager.PlayThrowClip();
    }

    public void CorrectSound()
    {
        SoundManager.PlayCorrectClip();
    }

    public void WrongSound()
    {
        SoundManager.PlayWrongClip();
    }
}
