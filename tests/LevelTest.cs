using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's level, with no saved prefs of its own.
/// </summary>
public abstract class LevelTest
{
    protected LevelTest()
    {
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "colorswitch-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Only the two current colours' objects are shown, moving and bouncing, and each player shows
    /// its colour.
    /// </summary>
    protected static void AssertColors(Level level, string color1, string color2)
    {
        Assert.Equal(color1, level.colorSwitch.player1CurrentColor);
        Assert.Equal(color2, level.colorSwitch.player2CurrentColor);
        Assert.Equal(color1, level.player1.GetComponent<Animator>().stateName);
        Assert.Equal(color2, level.player2.GetComponent<Animator>().stateName);
        foreach (string color in Level.colors1.Concat(Level.colors2))
        {
            bool current = color == color1 || color == color2;
            Assert.Equal(current, level.platforms[color].activeSelf);
            Assert.Equal(current, level.movingPlatforms[color].gameObject.activeSelf);
            Assert.Equal(current, level.movingPlatforms[color].canMove);
            Assert.Equal(current, level.bouncePads[color].gameObject.activeSelf);
        }
    }

    protected static double Wheel(GameObject wheel)
    {
        return Math.Round(wheel.transform.rotation.eulerAngles.z, 2);
    }
}
