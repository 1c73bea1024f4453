/*
 * Checks that after one player switches colour and falls, only that player gains a death and hears
 * a death sound. Both players move to the first checkpoint's respawn points, and that colour's
 * particles appear at the fall spot. A fall by the other player straight after neither counts nor
 * respawns, and the particles are gone 0.25 seconds later.
 */
using UnityEngine;
using Xunit;

public class DeathTests : LevelTest
{
    [Theory]
    [InlineData(1, "1 right", "yellow particles(Clone)")]
    [InlineData(2, "2 left", "orange particles(Clone)")]
    public void AFallCountsADeathAndRespawnsBothPlayersOnceIn025Seconds(int player, string switchColor, string particles)
    {
        Level level = new Level("red", "purple");
        level.Run(switchColor);
        level.player1.transform.position = new Vector3(5, 3, 0);
        level.player2.transform.position = new Vector3(6, 3, 0);
        level.Run("fall " + player);

        Assert.Equal(1, level.Deaths(player));
        // The expression 3 - player picks the other player: 1 gives 2 and 2 gives 1.
        Assert.Equal(0, level.Deaths(3 - player));
        Assert.Contains(player == 1 ? level.audioManager.player1Death : level.audioManager.player2Death, sound => sound.isPlaying);
        Transform checkpoint = level.camera.checkpoints[0].transform;
        Assert.Equal(checkpoint.Find("respawn1").position, level.player1.transform.position);
        Assert.Equal(checkpoint.Find("respawn2").position, level.player2.transform.position);
        // The particles keep the fallen player's x of 5 or 6, at y -100.
        Assert.Equal(new Vector3(player == 1 ? 5 : 6, -100, 0), GameObject.Find(particles).transform.position);

        level.Run("fall " + (3 - player));
        GameObject other = player == 1 ? level.player2 : level.player1;
        Assert.Equal(-100, other.transform.position.y);
        Assert.Equal(0, level.Deaths(3 - player));
        level.Run("wait 0.25");
        Assert.Null(GameObject.Find(particles));
    }
}
