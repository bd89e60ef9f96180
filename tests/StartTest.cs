using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void FirstStartRunsAwakeAndStartAndTicks()
    {
        Game game = StartGame();
        Do("wait 2");
        Assert.NotNull(game.BuildInfo);
        Assert.True(Time.frameCount > 100);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
