// The weapon page (open, browse, buy, install, upgrade, free diamonds, back), the
// gun's save string and a run's gun following its levels.
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
    // Into the garage, past the login reward, with the given money, onto the weapon page.
    void ToWeaponPage(int diamonds = 0, int gold = 0)
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        // The money is set after the login reward is collected, so the reward does not add to it.
        GlobalData.instance.GameDiamond = diamonds;
        GlobalData.instance.GameGold = gold;
        Click("OnWeaponClick");
        Game.Wait(1);
    }

    /// <summary>
    /// This returns the live WeaponData, which tests compare before and after Restart.
    /// </summary>
    static WeaponData Gun(int id)
    {
        return WeaponDataManager.instance.GetWeaponData(id);
    }

    [Fact]
    public void OpensOnTheInstalledGunWithTopBarAndWeaponCamera()
    {
        ToWeaponPage(7, 900);
        string screen = Screen;
        Assert.Contains("text Gold: 900", screen);
        Assert.Contains("text Diamond: 7", screen);
        Assert.Contains("button BackButton", screen);
        Assert.Contains("gun DisplayGun0(Clone), camera at (0, 2.5, -3.5)", screen);
        Assert.Contains("text Value: 20\n  slider ValueSlider 20 of 45\n  button Upgrade\n  text Price: 300", screen);
        Assert.Contains("slider ValueSlider 20 of 40", screen);
        Assert.Contains("text Value: 3000", screen);
        Assert.Contains("text Name: INSTALLED", screen);
    }

    [Fact]
    public void LeftAndRightWrapThroughTheGuns()
    {
        ToWeaponPage();
        // Left from gun 0 wraps to gun 2, which costs 80. Right then goes 2 → 0 → 1, which costs
        // 30.
        Click("OnLeftClick");
        Assert.Contains("gun DisplayGun2(Clone)", Screen);
        Assert.Contains("text BuyPrice: 80", Screen);
        Click("OnRightClick");
        Assert.Contains("gun DisplayGun0(Clone)", Screen);
        Click("OnRightClick");
        Assert.Contains("gun DisplayGun1(Clone)", Screen);
        Assert.Contains("text BuyPrice: 30", Screen);
    }

    [Fact]
    public void BuyingTakesDiamondsAndTooFewOffersTheNearestPack()
    {
        // With 35 diamonds, gun 2 at 80 leaves a shortage of 45, so the 50-diamond pack is
        // offered. Gun 1 at 30 is affordable and leaves 5.
        ToWeaponPage(35);
        Click("OnLeftClick");
        // An unbought gun's Upgrade buttons are disabled.
        Assert.Contains("button Upgrade (not interactable)", Screen);
        Click("BuyButton");
        Assert.Contains("text Title: No Enough Diamonds!", Screen);
        Assert.Contains("Do You Want to Buy 50 Diamonds?", Screen);
        Assert.False(Gun(2).isBuy);
        Click("Close");
        Click("OnLeftClick");
        Click("BuyButton");
        Assert.Equal(5, GlobalData.instance.GameDiamond);
        Assert.Contains("text Diamond: 5", Screen);
        Assert.Contains("text Name: INSTALL\n", Screen);
        Assert.DoesNotContain("(not interactable)", Screen);
        Restart();
        Assert.True(Gun(1).isBuy);
        Assert.Equal(5, GlobalData.instance.GameDiamond);
    }

    [Fact]
    public void InstallingSavesTheGunAndTheNextRunMountsIt()
    {
        // 30 diamonds buy gun 1 exactly.
        ToWeaponPage(30);
        Click("OnRightClick");
        Click("BuyButton");
        Click("InstallButton");
        Assert.Contains("text Name: INSTALLED", Screen);
        Restart();
        Assert.Equal(1, GlobalData.instance.WeaponIndex);
        ToGarage();
        Click("OnWeaponClick");
        Game.Wait(1);
        Assert.Contains("gun DisplayGun1(Clone)", Screen);
        Assert.Contains("text Name: INSTALLED", Screen);
        Click("BackButton");
        Game.Wait(1);
        Click("StartGame");
        Game.Wait(4);
        // The next run mounts gun 1, with its full magazine of 30.
        Assert.Equal("Gun1(Clone)", GameSceneManager.instance.Weapon.name);
        Assert.Contains("text BulletCount: 30/30", Screen);
    }

    [Fact]
    public void UpgradingTakesGoldUpToTheMaxAndTooLittleOpensThePopup()
    {
        // 9300 gold pays for exactly five upgrades of the first row, starting at 300. Damage goes
        // from 20 to 45, which is 5 per level.
        ToWeaponPage(0, 9300);
        for (int i = 0; i < 5; i++)
        {
            Click("Upgrade");
        }
        Assert.Contains("text Value: 45\n  slider ValueSlider 45 of 45\n  text Max: MAX", Screen);
        Assert.Contains("text Gold: 0", Screen);
        Assert.Equal(5, Gun(0).DamageLevel);
        // Once the damage row is at MAX it has no Upgrade button, so this click hits the next
        // row's button. With 0 gold it opens the popup and BulletLevel stays 0.
        Click("Upgrade");
        Assert.Contains("text Title: No Enough Golds!", Screen);
        Assert.Contains("Do You Want to Buy 5000 Golds?", Screen);
        Assert.Equal(0, Gun(0).BulletLevel);
        Restart();
        Assert.Equal(5, Gun(0).DamageLevel);
    }

    [Fact]
    public void FreeDiamondsShowsTwoDiamondsAndPaysThem()
    {
        // 3 diamonds plus the 2 shown gives 5.
        ToWeaponPage(3);
        Click("OnFreeDiamondClick");
        Assert.Contains("text DiamondText: 2", Screen);
        Click("OnCollectClick");
        Assert.Equal(5, GlobalData.instance.GameDiamond);
        Assert.Contains("text Diamond: 5", Screen);
    }

    [Fact]
    public void BackAndEscapeReturnToTheGarage()
    {
        ToWeaponPage();
        Click("BackButton");
        Game.Wait(1);
        Assert.Contains("button OnWeaponClick", Screen);
        Assert.DoesNotContain("button OnLeftClick", Screen);
        Click("OnWeaponClick");
        Game.Wait(1);
        Game.Back();
        Game.Wait(1);
        Assert.Contains("button OnWeaponClick", Screen);
        Assert.Contains("camera at (0, 2, -7)", Screen);
    }

    [Fact]
    public void SaveStringIsWrittenAndReadBackForEveryGun()
    {
        // Guns are separated by commas, and each gun is stored as bought_damage_bullet_reload, as
        // the asserts that follow read it.
        PlayerPrefs.SetString("GUN_SAVE_DATA", "1_2_0_1,0_0_3_0,1_5_5_5");
        Restart();
        Assert.Equal(new[] { true, false, true }, new[] { Gun(0).isBuy, Gun(1).isBuy, Gun(2).isBuy });
        Assert.Equal(new[] { 2, 0, 1 }, new[] { Gun(0).DamageLevel, Gun(0).BulletLevel, Gun(0).ReloadLevel });
        Assert.Equal(new[] { 0, 3, 0 }, new[] { Gun(1).DamageLevel, Gun(1).BulletLevel, Gun(1).ReloadLevel });
        Assert.Equal(5, Gun(2).ReloadLevel);
        WeaponDataManager.instance.ActivateWeapon(1);
        WeaponDataManager.instance.AttributeUpgrade(0, 3);
        WeaponDataManager.instance.AttributeUpgrade(2, 1);
        // Only gun 1's bought flag and gun 0's reload level, which goes from 1 to 2, change. Gun 2
        // stays 1_5_5_5.
        Assert.Equal("1_2_0_2,1_0_3_0,1_5_5_5", PlayerPrefs.GetString("GUN_SAVE_DATA"));
    }

    /// <summary>
    /// For gun 0, damage level 3 gives 20 + 3 × 5 = 35 and bullet level 0 keeps the magazine at 20.
    /// Reload is compared to three decimal places.
    /// </summary>
    [Theory]
    [InlineData(0, "1_3_0_2,0_0_0_0,0_0_0_0", 35, 20, 2.6f)]
    [InlineData(1, "1_0_0_0,1_2_1_5,0_0_0_0", 44, 35, 1.5f)]
    [InlineData(2, "1_0_0_0,0_0_0_0,1_5_3_1", 95, 58, 1.8f)]
    public void RunGunFollowsTheGunsLevels(int gun, string save, int damage, int magazine, float reload)
    {
        PlayerPrefs.SetString("GUN_SAVE_DATA", save);
        PlayerPrefs.SetInt("GAME_WEAPONINDEX", gun);
        Restart();
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        Click("StartGame");
        Game.Wait(4);
        WeaponInfo weapon = GameSceneManager.instance.Weapon;
        Assert.Equal(damage, weapon.ShootDamage);
        Assert.Equal(magazine, weapon.MaxBulletCount);
        Assert.Equal(reload, weapon.LimitReloadTime, 3);
    }
}
