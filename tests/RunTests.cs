using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void StartButtonSpawnsTheHeroAndLevelZero()
    {
        StartRun();
        Assert.NotNull(Hero);
        Assert.Equal(0, GameManager.Instance.currentLevel);
        Assert.Equal(3, GameManager.Instance.activeEnemies.Count);
    }
}
