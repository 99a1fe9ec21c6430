/*
 * Binds two NGUI sliders to MasterAudio's playlist volume and master volume. OnEnable copies the
 * current levels into the sliders. Each plus or minus button moves a slider by 0.1, pushes the new
 * value to the audio system and saves it to PlayerPrefs.
 */
using UnityEngine;

public class MusicOptions : MonoBehaviour
{
    public UISlider musicSlider;

    public UISlider soundSlider;


    void OnEnable()
    {
        musicSlider.value = MasterAudio.PlaylistMasterVolume;
        soundSlider.value = MasterAudio.MasterVolumeLevel;
    }

    public void OnClickMinusMusic()
    {
        ChangeMusicVolume(-1/10f);
    }

    private void ChangeMusicVolume(float delta)
    {
        // The value is read back from the slider after the change, so any limit the slider places
        // on its value also applies to what is applied and saved.
        musicSlider.value += delta;
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
        PlayerPrefs.SetFloat("music_volume", musicSlider.value);
    }

    public void OnClickPlusMusic()
    {
        ChangeMusicVolume(1 / 10f);
    }

    public void OnClickMinusSound()
    {
        ChangeSoundVolume(-1 / 10f);
    }

    private void ChangeSoundVolume(float delta)
    {
        soundSlider.value += delta;
        MasterAudio.MasterVolumeLevel = soundSlider.value;
        // Also sets NGUITools.soundVolume so NGUI interface sounds follow the sound slider.
        NGUITools.soundVolume = soundSlider.value;
        PlayerPrefs.SetFloat("sound_volume", soundSlider.value);
    }

    public void OnClickPlusSound()
    {
        ChangeSoundVolume(1 / 10f);
    }
}
