/*
 * Shows and toggles the music, sound and vibration flags held in GeneralSettings, each with a
 * button whose sprite matches its state. Awake sets all three sprites from the current flags. Each
 * public handler flips one flag, swaps its sprite and stores the new value under its preference
 * key. In every sprite pair, index 0 is the on image and index 1 the off image. Only the music
 * handler also starts or stops background music.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public Button MusicButton;
    public Button SoundButton;
    public Button VibrationButton;

    public Sprite[] MusicOnOff;
    public Sprite[] SoundOnOff;
    public Sprite[] VibrationOnOff;

    /// <summary>
    /// Each sprite array must hold at least two entries, or this indexing throws before any button
    /// is usable.
    /// </summary>
    void Awake()
    {
        if (GeneralSettings.MusicOn)
        {
            MusicButton.image.sprite = MusicOnOff[0];
        }
        else
        {
            MusicButton.image.sprite = MusicOnOff[1];
        }

        if (GeneralSettings.SoundOn)
        {
            SoundButton.image.sprite = SoundOnOff[0];
        }
        else
        {
            SoundButton.image.sprite = SoundOnOff[1];
        }

        if (GeneralSettings.VibrationOn)
        {
            VibrationButton.image.sprite = VibrationOnOff[0];
        }
        else
        {
            VibrationButton.image.sprite = VibrationOnOff[1];
        }
    }

    public void Music()
    {
        if (GeneralSettings.MusicOn)
        {
            GeneralSettings.MusicOn = false;
            MusicButton.image.sprite = MusicOnOff[1];
            // Only this toggle acts on playback at once; the sound and vibration handlers just
            // change the flag and the sprite.
            SoundManager.PlayBackgroundMusicOff();
        }
        else
        {
            GeneralSettings.MusicOn = true;
            MusicButton.image.sprite = MusicOnOff[0];
            SoundManager.PlayBackgroundMusic();
        }

        // PlayerPrefs.Save flushes pending preference writes to disk after every toggle, instead
        // of waiting for the application to quit normally.
        PlayerPrefs2.SetBool(GlobalConstants.PP_Key_MusicOn, GeneralSettings.MusicOn);
        PlayerPrefs.Save();
    }

    public void Sound()
    {
        if (GeneralSettings.SoundOn)
        {
            GeneralSettings.SoundOn = false;
            SoundButton.image.sprite = SoundOnOff[1];
        }
        else
        {
            GeneralSettings.SoundOn = true;
            SoundButton.image.sprite = SoundOnOff[0];
        }

        PlayerPrefs2.SetBool(GlobalConstants.PP_Key_SoundOn, GeneralSettings.SoundOn);
        PlayerPrefs.Save();

    }

    public void Vibration()
    {
        if (GeneralSettings.VibrationOn)
        {
            GeneralSettings.VibrationOn = false;
            VibrationButton.image.sprite = VibrationOnOff[1];
        }
        else
        {
            GeneralSettings.VibrationOn = true;
            VibrationButton.image.sprite = VibrationOnOff[0];
        }

        PlayerPrefs2.SetBool(GlobalConstants.PP_Key_VibrationOn, GeneralSettings.VibrationOn);
        PlayerPrefs.Save();
    }
}
