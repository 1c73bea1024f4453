/*
 * Checks that a level starts with only its two colours shown and each wheel at its starting angle;
 * starting colours pink and white come out as blue and orange.
 */
using Xunit;

public class LevelStartTests : LevelTest
{
    [Theory]
    [InlineData("yellow", "green", "yellow", "green", 75, 163)]
    [InlineData("pink", "white", "blue", "orange", 135, 43)]
    public void StartShowsOnlyEachPlayersStartColour(string start1, string start2, string color1, string color2, double wheel1, double wheel2)
    {
        Level level = new Level(start1, start2);

        AssertColors(level, color1, color2);
        Assert.Equal(wheel1, Wheel(level.colorSwitch.uiCirclePlayer1));
        Assert.Equal(wheel2, Wheel(level.colorSwitch.uiCirclePlayer2));
    }
}
