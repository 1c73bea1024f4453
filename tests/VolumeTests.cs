/*
 * Checks that all four volume sliders start at 1 with a mixer level of 0. Moving a slider sets its
 * mixer to 20·log10 of the value and saves it under the slider name plus "Vol", and a level
 * started afterwards loads the saved values.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class VolumeTests : LevelTest
{
    [Fact]
    public void EachSliderSetsItsMixerLevelAndIsSavedForTheNextStart()
    {
        string[] sliders = { "master", "music", "effects", "voices" };
        string[] values = { "0.5", "0.25", "0.1", "0.8" };
        Level level = new Level("red", "purple");
        foreach (string slider in sliders)
        {
            Assert.Equal(1, level.sliders[slider].value);
            Assert.Equal(0, level.MixerLevel(slider));
        }
        level.Run("effects " + values[2]);
        // Moving the effects slider plays the colour-change sound, and moving the voices slider
        // plays a bump sound.
        Assert.Contains(level.audioManager.colorChange, sound => sound.isPlaying);
        level.Run("voices " + values[3]);
        Assert.Contains(level.audioManager.BumpSounds, sound => sound.isPlaying);
        level.Run("master " + values[0]);
        level.Run("music " + values[1]);

        Level next = new Level("red", "purple");
        for (int i = 0; i < sliders.Length; i++)
        {
            float value = float.Parse(values[i], CultureInfo.InvariantCulture);
            Assert.Equal(value, PlayerPrefs.GetFloat(sliders[i] + "Vol", 1));
            // For example, 0.5 gives about -6.0206; the values are compared to 4 decimal places.
            Assert.Equal(20 * Math.Log10(value), level.MixerLevel(sliders[i]), 4);
            Assert.Equal(value, next.sliders[sliders[i]].value);
            Assert.Equal(20 * Math.Log10(value), next.MixerLevel(sliders[i]), 4);
        }
    }
}
