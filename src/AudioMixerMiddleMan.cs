using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

//manager class for talking to the mixer slider
/// <summary>
/// Forwards UI slider events to the mixing manager.
/// </summary>
public class AudioMixerMiddleMan : MonoBehaviour
{
    public AudioMixingManager audioMixingManager;

    public void SetMasterLevel(float masterSliderVal)
    {
        audioMixingManager.SetMasterLevel(masterSliderVal);
    }
    public void SetMusicLevel(float musicSliderVal)
    {
        audioMixingManager.SetMusicLevel(musicSliderVal);
    }
    public void SetEffectsLevel(float effectsSliderVal)
    {
        audioMixingManager.SetEffectsLevel(effectsSliderVal);
    }
    public void SetVoicesLevel(float voicesSliderVal)
    {
        audioMixingManager.SetVoicesLevel(voicesSliderVal);
    }
}
