/*
 * Drives each player's colour switch through a full cycle of three presses in one direction. After
 * every press it checks the shown colours, the release of the player and a rider from the old
 * colour's platforms, the end-portal sprite and a single colour-change sound; after 2 seconds it
 * checks the wheel. It also checks that pausing blocks switching and that an unknown colour name
 * leaves the first portal sprite.
 */
using UnityEngine;
using Xunit;

public class ColorSwitchTests : LevelTest
{
    [Theory]
    [InlineData(1, "right", new[] { "yellow", "blue", "red" })]
    [InlineData(1, "left", new[] { "blue", "yellow", "red" })]
    [InlineData(2, "right", new[] { "green", "orange", "purple" })]
    [InlineData(2, "left", new[] { "orange", "green", "purple" })]
    public void EachSwitchShowsOnlyTheNextColourLetsGoOfRidersAndTurnsTheWheel(int player, string direction, string[] cycle)
    {
        Level level = new Level("red", "purple");
        string[] colors = { "red", "purple" };
        GameObject playerObject = player == 1 ? level.player1 : level.player2;
        GameObject wheel = player == 1 ? level.colorSwitch.uiCirclePlayer1 : level.colorSwitch.uiCirclePlayer2;
        double angle = Wheel(wheel);
        foreach (string color in cycle)
        {
            string old = colors[player - 1];
            // The player and a fresh rider are parented to the outgoing colour's platforms, so the
            // press can be seen to release both.
            playerObject.transform.SetParent(level.platforms[old].transform);
            Transform rider = new GameObject("rider").transform;
            rider.SetParent(level.movingPlatforms[old].transform);

            level.Run(player + " " + direction);
            // Only the pressing player's slot changes; the other player's colour stays as it was.
            colors[player - 1] = color;
            AssertColors(level, colors[0], colors[1]);
            Assert.Null(playerObject.transform.parent);
            Assert.Null(rider.parent);
            Assert.Equal(color + " portal", level.colorSwitch.endPortal[player - 1].renderer.sprite.name);
            Assert.Equal(1, level.audioManager.numSoundsPlaying);
            Assert.Contains(level.audioManager.colorChange, sound => sound.isPlaying);

            level.Run("wait 2");
            // Right adds 60 degrees and left adds 300, which is minus 60 modulo 360; for example,
            // from 300 a right press gives 0 and a left press gives 240.
            angle = (angle + (direction == "right" ? 60 : 300)) % 360;
            Assert.Equal(angle, Wheel(wheel));
        }
    }

    [Fact]
    public void NothingSwitchesWhilePaused()
    {
        Level level = new Level("red", "purple");
        level.menuHandler.pauseGame();
        level.Run("1 right");
        level.Run("2 left");
        AssertColors(level, "red", "purple");
        Assert.Equal(0, level.audioManager.numSoundsPlaying);
    }

    [Fact]
    public void AnUnknownColourShowsTheFirstPortalSprite()
    {
        Level level = new Level("red", "purple");
        level.colorSwitch.endPortal[1].changeColors("pink");
        // Pink is not among the portal's sprites, so the first one, red, is kept.
        Assert.Equal("red portal", level.colorSwitch.endPortal[1].renderer.sprite.name);
    }
}
