// Issue 4: the start, from the launch to the start page and the garage, and every secondary
// page and popup opening from its button and closing again.
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LaunchRunsTheLoadingPageToTheStartPage()
    {
        Game.Wait(1);
        Assert.Contains("text LoadingValue: ", Screen);
        Game.Wait(2);
        string screen = Screen;
        Assert.Contains("button StartGame", screen);
        Assert.Contains("text User_ID: guest-", screen);
        Assert.Contains("garage: car DisplayCar0", screen);
    }

    [Fact]
    public void StartGameOpensTheGarageWithTheLoginRewardPage()
    {
        ToGarage();
        string screen = Screen;
        Assert.Contains("text CarName: SCOUT", screen);
        Assert.Contains("text ArmorText: ", screen);
        Assert.Contains("text Gold: 0", screen);
        Assert.Contains("text Diamond: 0", screen);
        Assert.Contains("text Title: DAY 1", screen);
        Assert.DoesNotContain("button QuitGame", screen);
    }
}
