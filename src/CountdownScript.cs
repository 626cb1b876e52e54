/*
 * Forwards a call to SoundManager to play the countdown clip.
 */
using UnityEngine;

public class CountdownScript : MonoBehaviour {

    public void PlayCountdownSound()
    {
        SoundManager.PlayCountdownClip();
    }
}
