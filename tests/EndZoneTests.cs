/*
 * Walks both players through the end zones. A zone moves the camera on only while both players are
 * inside it at once, and the last zone wins the level. At each checkpoint it checks the camera,
 * the switched-off zone behind and the respawn points. On a win it checks the pause state, stopped
 * time, the win screen with each player's death count and colour, and players that are stopped and
 * unable to move.
 */
using UnityEngine;
using Xunit;

public class EndZoneTests : LevelTest
{
    [Fact]
    public void BothPlayersInsideEachEndZoneMoveOnToTheNextCheckpointAndAtTheLastWin()
    {
        Level level = new Level("yellow", "purple");
        level.Run("fall 2");
        level.Run("wait 0.5");
        level.Run("enter 1");
        level.Run("skip");
        // Player 1 leaves before player 2 enters, so the zone is never shared and the checkpoint
        // stays at 0.
        level.Run("exit 1");
        level.Run("enter 2");
        Assert.Equal(0, level.camera.currentCheckpoint);

        level.Run("enter 1");
        AssertAtCheckpoint(level, 1);
        // Both presence flags are set by hand instead of entering, and the skip still moves the
        // camera on to checkpoint 2.
        level.endZones[1].player1 = level.endZones[1].player2 = true;
        level.Run("skip");
        AssertAtCheckpoint(level, 2);
        Assert.False(level.winScreen.activeSelf);

        level.Run("2 right");
        // A non-zero speed makes the win's reset of both animators to 0 visible.
        level.player1.GetComponent<Animator>().SetFloat("speed", 1);
        level.player2.GetComponent<Animator>().SetFloat("speed", 1);
        level.Run("enter 1");
        level.Run("enter 2");
        Assert.True(level.menuHandler.isPaused);
        Assert.False(level.menuHandler.canOpenPauseMenu);
        Assert.Equal(0, Time.timeScale);
        Assert.True(level.winScreen.activeSelf);
        // Player 2's fall at the start gives one death; the falls of player 1 inside each of the
        // two checkpoint checks give two.
        Assert.Equal("Player 1 died 2 times", level.gameManager.player1DeathText.text);
        Assert.Equal("Player 2 died 1 times", level.gameManager.player2DeathText.text);
        Assert.Equal(new Color32(206, 182, 59, 255), level.gameManager.player1DeathText.color);
        Assert.Equal(new Color32(38, 90, 44, 255), level.gameManager.player2DeathText.color);
        foreach (GameObject player in new[] { level.player1, level.player2 })
        {
            Assert.Equal(0, player.GetComponent<Animator>().GetFloat("speed"));
        }
        Assert.False(level.player1.GetComponent<MovePlayer1>().enabled);
        Assert.False(level.player2.GetComponent<MovePlayer2>().enabled);
    }

    /// <summary>
    /// The camera is over the checkpoint, the zone behind is off, and a fall respawns both players
    /// at the checkpoint's respawn points.
    /// </summary>
    static void AssertAtCheckpoint(Level level, int checkpoint)
    {
        Transform target = level.camera.checkpoints[checkpoint].transform;
        Assert.Equal(checkpoint, level.camera.currentCheckpoint);
        // The camera keeps z at -10 while its x and y match the checkpoint's.
        Assert.Equal(new Vector3(target.position.x, target.position.y, -10), level.camera.transform.position);
        Assert.False(level.endZones[checkpoint - 1].gameObject.activeSelf);
        level.Run("fall 1");
        Assert.Equal(target.Find("respawn1").position, level.player1.transform.position);
        Assert.Equal(target.Find("respawn2").position, level.player2.transform.position);
        level.Run("wait 0.5");
    }
}
