// The start, from the launch to the start page and the garage, and every secondary
// page and popup opening from its button and closing again.
using Xunit;

/// <summary>
/// Each test drives the game through the GameTest helpers and asserts on Screen, the text listing
/// of what is shown, such as "button X" or "text Name: value".
/// </summary>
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
        // ToGarage leaves the day-one login reward page open over the garage. That page's DAY 1
        // title is asserted, and the QuitGame button is checked to be absent.
        ToGarage();
        string screen = Screen;
        Assert.Contains("text CarName: SCOUT", screen);
        Assert.Contains("text ArmorText: ", screen);
        Assert.Contains("text Gold: 0", screen);
        Assert.Contains("text Diamond: 0", screen);
        Assert.Contains("text Title: DAY 1", screen);
        Assert.DoesNotContain("button QuitGame", screen);
    }

    [Fact]
    public void TheGaragePagesAndPopupsOpenFromTheirButtonsAndClose()
    {
        // This waits out the loading page by hand instead of calling ToGarage, so the settings
        // popup is opened from the start page before StartGame is pressed.
        Game.Wait(3);
        Click("OnSettingClick");
        Assert.Contains("toggle SoundToggle on", Screen);
        Click("OnConfirmClick");
        Assert.DoesNotContain("SoundToggle", Screen);
        Click("StartGame");
        Game.Wait(1);
        // CollectButton on the DAY 1 page closes that page and opens the reward popup, which shows
        // the 500 gold about to be paid.
        Click("CollectButton");
        Assert.DoesNotContain("DAY 1", Screen);
        Assert.Contains("text GoldText: 500", Screen);
        Click("OnCollectClick");
        Assert.DoesNotContain("GoldText", Screen);
        Click("OnCurrencyClick");
        Assert.Contains("text Title: FREE GIFT", Screen);
        Click("BackButton");
        Assert.DoesNotContain("FREE GIFT", Screen);
        Click("OnMissionClick");
        Assert.Contains("text Describe: Kill 100 zombies", Screen);
        Assert.DoesNotContain("BackButton", Screen);
        Click("Close");
        Assert.DoesNotContain("Kill 100 zombies", Screen);
        Assert.Contains("button BackButton", Screen);
        Click("OnFreeDiamondClick");
        Assert.Contains("text DiamondText: 2", Screen);
        Click("OnCollectClick");
        // The diamond total is 3: 1 diamond from the login reward plus the 2 shown by the free
        // diamond popup.
        Assert.Contains("text Diamond: 3", Screen);
        Click("RightButton");
        // Gold is only the 500 from the login reward here, so BuyButton on the car to the right
        // opens the not-enough-gold popup instead of buying.
        Click("BuyButton");
        Assert.Contains("text Title: No Enough Golds!", Screen);
        Click("Close");
        Assert.DoesNotContain("No Enough Golds!", Screen);
        Click("BuyButton");
        Click("OnBuyClick");
        Assert.Contains("text Message: Buy Failed", Screen);
        Game.Wait(1.1f);
        Assert.DoesNotContain("Buy Failed", Screen);
        // Stepping back to the first car first means the garage shows SCOUT again once the weapon
        // page is left.
        Click("LeftButton");
        Click("OnWeaponClick");
        Game.Wait(1);
        Assert.Contains("text Name: INSTALLED", Screen);
        Click("BackButton");
        Assert.DoesNotContain("INSTALLED", Screen);
        Assert.Contains("text CarName: SCOUT", Screen);
    }

    [Fact]
    public void TheRunPagesOpenFromTheirButtonsAndClose()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        Click("StartGame");
        Game.Wait(4);
        Click("OnPauseClick");
        Assert.Contains("button OnContinueClick", Screen);
        Click("OnContinueClick");
        Assert.DoesNotContain("OnContinueClick", Screen);
        Click("OnMissionClick");
        Assert.Contains("text Describe: Kill 100 zombies", Screen);
        Click("ClosePage");
        Assert.DoesNotContain("Kill 100 zombies", Screen);
        // This polls once a second, for at most 120 seconds, until the Skip button appears. The
        // page that shows it also has OnFreeReliveClick. If Skip never appears, the assertion that
        // follows fails.
        for (int i = 0; i < 120 && Game.FindButton("Skip") == null; i++)
        {
            Game.Wait(1);
        }
        Assert.Contains("button OnFreeReliveClick", Screen);
        Click("Skip");
        Assert.DoesNotContain("OnFreeReliveClick", Screen);
        Assert.Contains("button DoubleButton", Screen);
        Game.Wait(4);
        // Skipping leads to the page with DoubleButton. Four seconds later the reward popup shows
        // 500 coins, and ConfirmButton closes it.
        Assert.Contains("text RewardCoins: 500", Screen);
        Click("ConfirmButton");
        Assert.DoesNotContain("RewardCoins", Screen);
        Click("BackHome");
        Game.Wait(4);
        Assert.DoesNotContain("DoubleButton", Screen);
        Assert.Contains("text CarName: SCOUT", Screen);
    }
}
