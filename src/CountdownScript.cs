using UnityEngine;

/// <summary>
/// Exposes the countdown sound so an animation event can trigger it.
/// </summary>
public class CountdownScript : MonoBehaviour {

    public CountdownScript()
    {
    }

    public void PlayCountdownSound()
    {
        SoundManager.PlayCountdownClip();
    }
}
