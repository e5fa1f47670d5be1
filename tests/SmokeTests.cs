using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void FirstMissionCompletes()
    {
        StartGame();
        HoldUse(2.1f);
        Assert.Equal(1, Missions.NumberMission);
        Assert.Equal(15, PlayerController.ScorePlayer);
    }

    [Fact]
    public void SecondRunSameAsFirst()
    {
        StartGame();
        Assert.Equal(0, Missions.NumberMission);
        Assert.Equal(0, PlayerController.ScorePlayer);
    }
}
