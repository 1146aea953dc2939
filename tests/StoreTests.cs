// The top bar, the store (free gift and its cooldown, paid packs through billing), the
// lack-of-money, reward, new-record and message popups, and failed rewarded ads.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Money is read both from the GlobalData fields and from the top bar text, so a test can catch the
/// saved value and the display disagreeing.
/// </summary>
public class StoreTests : GameTest
{
    void ToStore()
    {
        ToGarage();
        Click("OnCurrencyClick");
        // The short wait lets the store page update before the caller reads Screen.
        Game.Wait(0.1f);
    }

    int Gold
    {
        get { return GlobalData.instance.GameGold; }
    }

    int Diamond
    {
        get { return GlobalData.instance.GameDiamond; }
    }

    [Fact]
    public void TopBarFollowsTheMoneyAndOpensTheStoreOverAPage()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        // This matches the whole top bar as adjacent lines: 500 gold and 1 diamond from the login
        // reward, then the store button.
        Assert.Contains("text Gold: 500\n  text Diamond: 1\n  button OnCurrencyClick", Screen);
        Click("OnWeaponClick");
        Game.Wait(1);
        Click("OnCurrencyClick");
        string screen = Screen;
        Assert.Contains("text Name: INSTALLED", screen);
        // The store opens under SecondaryInterface while the weapon page stays listed underneath
        // it.
        Assert.Contains("[SecondaryInterface]\n  text Title: FREE GIFT", screen);
        Assert.Contains("button OnCurrencyClick", screen);
    }

    [Fact]
    public void StoreListsTheEightPacks()
    {
        ToStore();
        string screen = Screen;
        // These multi-line matches pin down the order of texts across neighbouring packs, not just
        // that each text exists somewhere.
        Assert.Contains("text Golds: 500\n  text Diamonds: 1\n  button BuyButton\n  text ButtonName: FREE\n  text Title: NO ADS", screen);
        Assert.Contains("text Price: 2 $\n  button BuyButton\n  text ButtonName: BUY\n  text Title: BAG OF GOLD", screen);
        Assert.Contains("text Golds: 80000\n  text Price: 10 $", screen);
        Assert.Contains("text Title: BOX OF DIAMONDS", screen);
        Assert.Contains("text Diamonds: 400\n  text Price: 10 $", screen);
        StorePage store = Game.Find<StorePage>(null, 0);
        Assert.Equal(8, store.StoreItems.Count);
        // Pack 1 shows neither a gold row nor a diamond row, because the parent object of each is
        // inactive.
        Assert.False(store.StoreItems[1].Golds.transform.parent.gameObject.activeSelf);
        Assert.False(store.StoreItems[1].Diamonds.transform.parent.gameObject.activeSelf);
        for (int i = 0; i < 8; i++)
        {
            // Pack i's icon must be the very same sprite object as CommodityIcons[i].
            Assert.Same(store.CommodityIcons[i], store.StoreItems[i].CommodityIcon.sprite);
        }
    }

    [Fact]
    public void FreeGiftPaysThenCoolsDownTenMinutesOverReopenAndRestart()
    {
        ToStore();
        Click("BuyButton");
        // The free gift pays at once: 500 gold and 1 diamond.
        Assert.Equal(500, Gold);
        Assert.Equal(1, Diamond);
        Assert.Contains("text Gold: 500", Screen);
        Game.Wait(0.1f);
        // Ten minutes is 600 s. After 0.1 s the price shows 09:59 and the button is disabled.
        Assert.Contains("text Price: 09:59\n  button BuyButton (not interactable)", Screen);
        Click("BackButton");
        Click("OnCurrencyClick");
        Assert.Contains("button BuyButton (not interactable)", Screen);
        // The cooldown survives a restart. Only "09:" is matched because the seconds left depend
        // on how long the test took.
        Restart();
        ToStore();
        Assert.Contains("text Price: 09:", Screen);
        // Game.Click reports a disabled button with this string instead of pressing it.
        Assert.Equal("BuyButton is not interactable", Game.Click("BuyButton"));
        // After 600 more seconds the countdown is gone and a second claim pays again, so 500 + 500
        // = 1000 gold.
        Game.Wait(600);
        Assert.DoesNotContain("not interactable", Screen);
        Assert.DoesNotContain("text Price: 0", Screen);
        Click("BuyButton");
        Assert.Equal(1000, Gold);
    }

    [Fact]
    public void UnpaidPacksSayBuyFailedAndAddNothing()
    {
        ToStore();
        for (int i = 1; i < 8; i++)
        {
            Click("BuyButton", i);
            Assert.Contains("text Message: Buy Failed", Screen);
            // Waiting 1.1 s lets each Buy Failed message close before the next pack is tried.
            Game.Wait(1.1f);
        }
        Assert.Equal(0, Gold);
        Assert.Equal(0, Diamond);
        Assert.True(GlobalData.instance.ShowAdvertisement);
    }

    [Fact]
    public void PaidPacksAddTheirMoneyAndPackOneTurnsAdsOff()
    {
        // This handler reports every charge as paid.
        GMGSDK.ChargeHandler = (id, callback) => callback(true);
        ToStore();
        for (int i = 2; i < 8; i++)
        {
            Click("BuyButton", i);
        }
        // The expected totals match 5000 + 30000 + 80000 = 115000 gold and 50 + 150 + 400 = 600
        // diamonds, the pack sizes offered by the not-enough-money popup.
        Assert.Equal(115000, Gold);
        Assert.Equal(600, Diamond);
        Assert.Contains("text Gold: 115000\n  text Diamond: 600", Screen);
        Click("BuyButton", 1);
        Assert.False(GlobalData.instance.ShowAdvertisement);
        Assert.Contains("GMGSDK.SetIsVIP(True)", Host.Log);
        Assert.DoesNotContain("text Message: Owned", Screen);
        // Buying pack 1 again only shows the Owned message.
        Click("BuyButton", 1);
        Assert.Contains("text Message: Owned", Screen);
        UiManager.Instance.ShowLackOfMoney(1, 100);
        Click("OnBuyClick");
        // A shortage of 100 diamonds is offered the 150-diamond pack, so the total goes from 600
        // to 750.
        Assert.Equal(750, Diamond);
    }

    [Fact]
    public void LackOfMoneyPopupClosesFailsToBuyAndGivesAFreeReward()
    {
        ToGarage();
        Click("OnUpgradeClick");
        Game.Wait(1);
        Click("BuyPart");
        // With 0 gold, BuyPart on the upgrade page opens the popup offering 5000 golds.
        Assert.Contains("[PopupRoot]\n  text Title: No Enough Golds!\n  text Message: Do You Want to Buy 5000 Golds?", Screen);
        Click("Close");
        Assert.DoesNotContain("No Enough", Screen);
        Click("BuyPart");
        Click("OnBuyClick");
        Assert.Contains("[PopupRoot]\n  text Message: Buy Failed", Screen);
        Assert.Equal(0, Gold);
        Click("BuyPart");
        Click("OnFreeClick");
        // The free option of a gold popup pays 2000 gold without billing.
        Assert.Equal(2000, Gold);
        Assert.Contains("text Gold: 2000", Screen);
    }

    /// <summary>
    /// In the tested cases, a shortage of 100 gets the 5000 pack and 5001 gets the 30000 pack. Any
    /// shortage above 30000, even 90000, gets the largest 80000 pack. Diamonds follow the same
    /// pattern with 50, 150 and 400. The free ad pays 2000 gold or 2 diamonds, depending on the
    /// currency.
    /// </summary>
    [Theory]
    [InlineData(0, 100, "5000 Golds")]
    [InlineData(0, 5001, "30000 Golds")]
    [InlineData(0, 30001, "80000 Golds")]
    [InlineData(0, 90000, "80000 Golds")]
    [InlineData(1, 10, "50 Diamonds")]
    [InlineData(1, 51, "150 Diamonds")]
    [InlineData(1, 151, "400 Diamonds")]
    [InlineData(1, 999, "400 Diamonds")]
    public void LackOfMoneyOffersTheNearestPackAndAFreeAdOfItsCurrency(int type, int lack, string pack)
    {
        ToGarage();
        UiManager.Instance.ShowLackOfMoney(type, lack);
        Assert.Contains("text Title: No Enough " + (type == 0 ? "Golds" : "Diamonds") + "!\n  text Message: Do You Want to Buy " + pack + "?", Screen);
        Click("OnFreeClick");
        Assert.Equal(type == 0 ? 2000 : 0, Gold);
        Assert.Equal(type == 0 ? 0 : 2, Diamond);
    }

    [Fact]
    public void RewardPopupCollectsWhatItShowsAndEscapeCollectsToo()
    {
        ToGarage();
        Click("CollectButton");
        Assert.Contains("[PopupRoot]\n  text GoldText: 500\n  text DiamondText: 1\n  button OnCollectClick", Screen);
        Click("OnCollectClick");
        Assert.Equal(500, Gold);
        Assert.Equal(1, Diamond);
        Click("OnFreeDiamondClick");
        Assert.Contains("[PopupRoot]\n  text DiamondText: 2\n  button OnCollectClick", Screen);
        // Escape collects just like the button does: 1 diamond plus 2 gives 3.
        Game.Back();
        Assert.Equal(3, Diamond);
        Assert.Contains("text Diamond: 3", Screen);
        Assert.DoesNotContain("DiamondText", Screen);
    }

    /// <summary>
    /// The payout is 1000 gold per checkpoint, with 500 as the floor. So 0 checkpoints pays 500 and
    /// 3 checkpoints pay 3000.
    /// </summary>
    [Theory]
    [InlineData(0, 500)]
    [InlineData(3, 3000)]
    public void NewRecordPopupPaysAThousandGoldACheckpointAtLeast500(int checkpoints, int gold)
    {
        ToGarage();
        GlobalData.instance.CheckPoints = checkpoints;
        UiManager.Instance.ShowNewRecordPopup();
        // The popup's coin text is checked only after two seconds.
        Game.Wait(2);
        Assert.Contains("text RewardCoins: " + gold + "\n  button ConfirmButton", Screen);
        Click("ConfirmButton");
        Assert.Equal(gold, Gold);
        Assert.DoesNotContain("RewardCoins", Screen);
    }

    [Fact]
    public void MessageClosesItselfAfterOneSecond()
    {
        ToGarage();
        UiManager.Instance.ShowMessage("Hello");
        // At 0.9 s the message is still shown, and at 1.1 s it is gone.
        Game.Wait(0.9f);
        Assert.Contains("[PopupRoot]\n  text Message: Hello", Screen);
        Game.Wait(0.2f);
        Assert.DoesNotContain("Hello", Screen);
    }

    [Theory]
    [InlineData(AdPlayResultCode.TIME_OUT, "No More Times Today! / Please Try Tomorrow!")]
    [InlineData(AdPlayResultCode.IN_CD, "Play Failed! / Please Try 30s Later")]
    [InlineData(AdPlayResultCode.FAILED, "Play Failed!")]
    public void FailedAdSaysWhyAndPaysNothing(AdPlayResultCode code, string message)
    {
        // AdResult sets the ad outcome. AdCdTime 30 is the value that appears in the IN_CD message
        // as "30s". It is reset to 0 once the click is done.
        GMGSDK.AdResult = code;
        GMGSDK.AdCdTime = 30;
        ToStore();
        Click("BuyButton");
        GMGSDK.AdCdTime = 0;
        Assert.Contains("text Message: " + message + "\n", Screen);
        Assert.Equal(0, Gold);
        Assert.Equal(0, Diamond);
        // A failed ad starts no cooldown, so the button stays interactable.
        Assert.DoesNotContain("not interactable", Screen);
    }

    /// <summary>
    /// The last claim is stored in two keys: a day of the year and an HH:mm:ss time with no date. A
    /// claim 100 s ago today leaves 600 − 100 = 500 s, which shows as 08:20. A claim 700 s ago has
    /// expired, and a claim yesterday does not cool at all.
    /// </summary>
    [Theory]
    [InlineData(0, 100, true)]
    [InlineData(0, 700, false)]
    [InlineData(1, 100, false)]
    public void StoreCooldownRunsFromAClaimEarlierTheSameDay(int daysAgo, int secondsAgo, bool cooling)
    {
        ToGarage();
        PlayerPrefs.SetInt("STORE_LAST_FREE_DAY", GameTimeManager.getTodayOfYear() - daysAgo);
        PlayerPrefs.SetString("STORE_LAST_FREE_TIME", DateTime.Now.AddSeconds(-secondsAgo).ToString("HH:mm:ss"));
        Click("OnCurrencyClick");
        Game.Wait(0.1f);
        string screen = Screen;
        Assert.Equal(cooling, screen.Contains("text Price: 08:"));
        Assert.Equal(cooling, screen.Contains("button BuyButton (not interactable)"));
    }
}
