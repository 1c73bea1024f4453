/*
 * Plays randomly chosen voice and effect clips for two players from arrays of AudioSources, and
 * keeps a shared count of sounds in flight against maxSounds. Each play method picks an index with
 * Random.Range, starts that source, raises numSoundsPlaying and schedules decreseNumSoundsPlaying
 * with Invoke after the clip's length, so the count falls as clips end. Boolean flags stop a sound
 * kind from overlapping itself, and each flag is cleared by its own Invoke'd reset method. Invoke
 * finds methods by their string name, so the reset and decrement names must stay exactly as
 * spelled.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] player1Death, player1Jump, player1Question, player2Death, player2Jump, player2Question, BumpSounds, colorChange, genericDeath;
    public AudioSource genericJump;
    /// <summary>
    /// numSoundsPlaying rises by one for each counted play and falls by one for each scheduled
    /// decrement. With maxSounds 3 and three clips playing, jumps, questions, bumps and colour
    /// changes are skipped until one of them ends.
    /// </summary>
    public int numSoundsPlaying,maxSounds;
    bool playGenericJump;
    /// <summary>
    /// Each flag is set when its sound starts and cleared by the matching reset method, which
    /// blocks repeats of that kind until then.
    /// </summary>
    bool playingDeathSound, hittingPlayer, questioning;

    // Start is called before the first frame update
    void Start()
    {
        playGenericJump = true;
    }

    public void playDeath1()
    {
        if (playingDeathSound)
            return;

        playingDeathSound = true;
        // Random.Range with int bounds excludes the upper bound, so the index is valid for any
        // non-empty array; each array needs at least one source.
        int random = Random.Range(0, genericDeath.Length);
        genericDeath[random].Play();
        random = Random.Range(0, player1Death.Length);
        player1Death[random].Play();
        numSoundsPlaying += 1;
        // Only the player voice is counted and timed; the generic death sound plays alongside it
        // without touching the counter.
        float soundDuration = player1Death[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration);
        Invoke("resetDeathSound", soundDuration);
    }

    public void playJump1()
    {
        // The generic jump is shared by both players and sounds at most once per its own clip
        // length, whichever player jumps.
        if (playGenericJump)
        {
            playGenericJump = false;
            genericJump.Play();
            float soundDuration = genericJump.clip.length;
            Invoke("resetJumpSound", soundDuration);
        }
        // A death voice plays and counts even at the cap, so the counter can pass maxSounds: the
        // capped sounds stay silent at or over it.
        if (numSoundsPlaying >= maxSounds)
            return;

        int random = Random.Range(0, player1Jump.Length);
        player1Jump[random].Play();
        numSoundsPlaying += 1;
        float soundDuration2 = player1Jump[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration2);
    }

    public void playQuestion1()
    {
        if (numSoundsPlaying >= maxSounds|| questioning)
            return;

        questioning = true;
        int random = Random.Range(0, player1Question.Length);
        player1Question[random].Play();
        numSoundsPlaying += 1;
        float soundDuration = player1Question[random].clip.length;
        Invoke("resetQuestionSound", soundDuration);
        Invoke("decreseNumSoundsPlaying", soundDuration);
    }

    public void playDeath2()
    {
        if (playingDeathSound)
            return;

        playingDeathSound = true;
        int random = Random.Range(0, genericDeath.Length);
        genericDeath[random].Play();
        random = Random.Range(0, player2Death.Length);
        player2Death[random].Play();
        numSoundsPlaying += 1;
        float soundDuration = player2Death[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration);
        Invoke("resetDeathSound", soundDuration);
    }

    public void playJump2()
    {
        if (playGenericJump)
        {
            playGenericJump = false;
            genericJump.Play();
            float soundDuration = genericJump.clip.length;
            Invoke("resetJumpSound", soundDuration);
        }
        if (numSoundsPlaying >= maxSounds)
            return;

        int random = Random.Range(0, player2Jump.Length);
        player2Jump[random].Play();
        numSoundsPlaying += 1;
        float soundDuration2 = player2Jump[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration2);
    }

    public void playQuestion2()
    {
        if (numSoundsPlaying >= maxSounds || questioning)
            return;

        questioning = true;
        int random = Random.Range(0, player2Question.Length);
        player2Question[random].Play();
        numSoundsPlaying += 1;
        float soundDuration = player2Question[random].clip.length;
        Invoke("resetQuestionSound", soundDuration);
        Invoke("decreseNumSoundsPlaying", soundDuration);
    }

    public void playBumpSound()
    {
        if (numSoundsPlaying >= maxSounds || hittingPlayer || questioning)
            return;

        hittingPlayer = true;
        int random = Random.Range(0, BumpSounds.Length);
        BumpSounds[random].Play();
        numSoundsPlaying += 1;
        float soundDuration = BumpSounds[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration);
        // The bump lock clears after a fixed 0.5 s whatever the clip length, while the counter
        // still waits for the full clip.
        Invoke("resetPlayBumpSound", 0.5f);
    }

    public void playColorChange()
    {
        if (maxSounds <= numSoundsPlaying)
            return;

        int random = Random.Range(0, colorChange.Length);
        colorChange[random].Play();
        numSoundsPlaying += 1;
        float soundDuration = colorChange[random].clip.length;
        Invoke("decreseNumSoundsPlaying", soundDuration);
    }

    void resetPlayBumpSound()
    {
        hittingPlayer = false;
    }

    void resetDeathSound()
    {
        playingDeathSound = false;
    }

    void resetJumpSound()
    {
        playGenericJump = true;
    }

    void resetQuestionSound()
    {
        questioning = false;
    }

    void decreseNumSoundsPlaying()
    {
        numSoundsPlaying -= 1;
    }
}
