/*
 * Builds a fresh level for each test and drives its audio manager through commands and direct
 * calls, checking its sound count against the sources that are actually playing. The theory checks
 * that each command's sound stays counted until its clip ends. The facts check the maxSounds cap,
 * which death and generic sounds still get past, and that some sounds refuse to start while
 * another of their kind plays.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class AudioManagerTests : LevelTest
{
    [Theory]
    [InlineData("jump 1", "player1Jump")]
    [InlineData("jump 2", "player2Jump")]
    [InlineData("question 1", "player1Question")]
    [InlineData("question 2", "player2Question")]
    [InlineData("bump", "BumpSounds")]
    [InlineData("fall 1", "player1Death")]
    [InlineData("fall 2", "player2Death")]
    [InlineData("1 right", "colorChange")]
    public void EachSoundCountsOneUntilItsClipHasEnded(string command, string set)
    {
        Level level = new Level("red", "purple");
        level.Run(command);
        // The field named after the set is read by reflection, and exactly one of its three
        // sources must be playing.
        AudioSource[] sounds = (AudioSource[])typeof(AudioManager).GetField(set).GetValue(level.audioManager);
        float length = Assert.Single(sounds, sound => sound.isPlaying).clip.length;
        Assert.Equal(1, level.audioManager.numSoundsPlaying);
        // For the 1.5 s clip this waits 1.4 s, or 70 frames; together with the command's own frame
        // the sound is still short of its end, and the further 0.2 s passes it.
        level.Run("wait " + (length - 0.1f).ToString(CultureInfo.InvariantCulture));
        Assert.Equal(1, level.audioManager.numSoundsPlaying);
        level.Run("wait 0.2");
        Assert.Equal(0, level.audioManager.numSoundsPlaying);
    }

    [Fact]
    public void AtOrOverTheCapOnlyTheDeathVoiceAndGenericEffectsPlay()
    {
        Level level = new Level("red", "purple");
        AudioManager audio = level.audioManager;
        // Direct calls run no frame, so nothing ends while the count is filled up to the cap.
        for (int i = 0; i < audio.maxSounds; i++)
        {
            audio.playColorChange();
        }
        // At the cap, the player jump plays the generic jump source instead, and the other calls
        // leave the count unchanged.
        audio.playJump1();
        audio.playQuestion2();
        audio.playBumpSound();
        audio.playColorChange();
        Assert.Equal(audio.maxSounds, audio.numSoundsPlaying);
        Assert.True(audio.genericJump.isPlaying);
        Assert.DoesNotContain(audio.player1Jump, sound => sound.isPlaying);

        // The fall command's frame brings a death that goes over the cap, playing both the player2
        // death voice and the generic death sound.
        level.Run("fall 2");
        Assert.Equal(audio.maxSounds + 1, audio.numSoundsPlaying);
        Assert.Contains(audio.player2Death, sound => sound.isPlaying);
        Assert.Contains(audio.genericDeath, sound => sound.isPlaying);
        // Each round checks that no other sound starts at or over the cap, then waits 0.1 s until
        // clips end and the count drops below maxSounds.
        while (audio.numSoundsPlaying >= audio.maxSounds)
        {
            int counted = audio.numSoundsPlaying;
            audio.playJump2();
            audio.playQuestion1();
            audio.playBumpSound();
            audio.playColorChange();
            Assert.Equal(counted, audio.numSoundsPlaying);
            level.Run("wait 0.1");
        }
        audio.playQuestion1();
        Assert.Contains(audio.player1Question, sound => sound.isPlaying);
    }

    [Fact]
    public void DeathsQuestionsBumpsAndTheGenericJumpPlayOneAtATime()
    {
        Level level = new Level("red", "purple");
        AudioManager audio = level.audioManager;
        audio.playDeath1();
        audio.playDeath2();
        // A second death while the first is playing is not started.
        Assert.Equal(1, audio.numSoundsPlaying);
        Assert.DoesNotContain(audio.player2Death, sound => sound.isPlaying);
        // 2.1 s is longer than the 2 s longest clip, so every sound has ended.
        level.Run("wait 2.1");
        audio.playDeath2();
        Assert.Contains(audio.player2Death, sound => sound.isPlaying);
        level.Run("wait 2.1");

        audio.playQuestion1();
        audio.playQuestion2();
        audio.playBumpSound();
        Assert.Equal(1, audio.numSoundsPlaying);
        level.Run("wait 2.1");
        audio.playBumpSound();
        // A bump is refused 0.4 s after the last one and accepted after 0.6 s.
        level.Run("wait 0.4");
        audio.playBumpSound();
        Assert.Equal(1, audio.numSoundsPlaying);
        level.Run("wait 0.2");
        audio.playBumpSound();
        Assert.Equal(2, audio.numSoundsPlaying);
        level.Run("wait 2.1");

        audio.playJump1();
        level.Run("wait 0.5");
        audio.playJump2();
        Assert.Equal(2, audio.numSoundsPlaying);
        // At 1.1 s the generic jump source, whose clip lasts 1 s, has stopped.
        level.Run("wait 0.6");
        Assert.False(audio.genericJump.isPlaying);
    }
}
