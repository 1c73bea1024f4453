/*
 * Sets four exposed mixer volumes from UI slider values and keeps them in PlayerPrefs so they
 * survive a reload. Start reads the saved values into the sliders, using 1 when none is saved.
 * Each setter converts a slider value to decibels, writes it to the mixer and saves it.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioMixingManager : MonoBehaviour
{
    public AudioManager AudioMan;
    public AudioMixer SoundMixer;
    public Slider MasterSlider, VoicesSlider, EffectsSlider, MusicSlider;
    public float MasterSliderVal, VoicesSliderVal, EffectsSliderVal, MusicSliderVal;

    //set previously saved slider values if any for when game reloads
    private void Start()
    {
        MasterSliderVal = PlayerPrefs.GetFloat("masterVol", 1);
        VoicesSliderVal = PlayerPrefs.GetFloat("voicesVol", 1);
        EffectsSliderVal = PlayerPrefs.GetFloat("effectsVol", 1);
        MusicSliderVal = PlayerPrefs.GetFloat("musicVol", 1);

        MasterSlider.value = MasterSliderVal;
        MusicSlider.value = MusicSliderVal;
        EffectsSlider.value = EffectsSliderVal;
        VoicesSlider.value = VoicesSliderVal; 
    }

    public void SetMasterLevel(float masterSliderVal)
    {
        // 20·log10 maps the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        // gives -20 dB.
        SoundMixer.SetFloat("MasterVol", Mathf.Log10(masterSliderVal) * 20);
        MasterSliderVal = masterSliderVal;
        PlayerPrefs.SetFloat("masterVol", MasterSliderVal);
        PlayerPrefs.Save();
    }

    public void SetMusicLevel(float musicSliderVal)
    {
        SoundMixer.SetFloat("MusicVol", Mathf.Log10(musicSliderVal) * 20);
        MusicSliderVal = musicSliderVal;
        PlayerPrefs.SetFloat("musicVol", MusicSliderVal);
        PlayerPrefs.Save();
    }
    public void SetEffectsLevel(float effectsSliderVal)
    {
        SoundMixer.SetFloat("EffectsVol", Mathf.Log10(effectsSliderVal) * 20);
        EffectsSliderVal = effectsSliderVal;
        PlayerPrefs.SetFloat("effectsVol", EffectsSliderVal);
        PlayerPrefs.Save();
        // Plays one colour-change clip through AudioMan, which skips it when its sound count has
        // reached maxSounds.
        AudioMan.playColorChange();
    }

    public void SetVoicesLevel(float voicesSliderVal)
    {
        SoundMixer.SetFloat("VoicesVol", Mathf.Log10(voicesSliderVal) * 20);
        VoicesSliderVal = voicesSliderVal;
        PlayerPrefs.SetFloat("voicesVol", VoicesSliderVal);
        PlayerPrefs.Save();
        // Likewise plays a bump clip, which AudioMan also skips while a bump or a question sound
        // is already playing.
        AudioMan.playBumpSound();
    }
}
