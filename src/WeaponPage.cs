/*
 * Drives the weapon screen: when enabled, it starts at the installed weapon's index, points the
 * display at that weapon and refreshes. The left and right arrows cycle _index through
 * WeaponDatas, wrapping at both ends. Each change goes through RefreshPage, which redraws the
 * attribute rows and shows either a diamond buy button or an install button. Buying and installing
 * update WeaponDataManager and then refresh the page.
 */
using GameDefine;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPage : MonoBehaviour
{
    public Transform InfoPart;
    public WeaponInfoItem[] InfoItems;

    public Text BuyPrice;
    public Button BuyButton;
    public Button InstallButton;
    /// <summary>
    /// Index of the weapon being browsed, which may differ from the installed
    /// GlobalData.instance.WeaponIndex.
    /// </summary>
    private int _index;

    private void OnEnable()
    {
        AdvertisementManager.instance.ShowAdvertisement(AdvertisementPosition.Weapon);
        DisplayManager.instance.ExchangeCamera(DisplayManager.DisplayPageEnum.WeaponPage);
        Singleton<UiManager>.Instance.ShowTopBar();

        // Each time the page opens, it resets to the installed weapon rather than the one last
        // browsed.
        _index = GlobalData.instance.WeaponIndex;
        DisplayManager.instance.ExchangeTarget(_index);
        RefreshPage();
    }


    private void RefreshPage()
    {
        // The data is fetched again by index on every refresh, so purchases, installs and upgrades
        // show up.
        WeaponData data = WeaponDataManager.instance.GetWeaponData(_index);
        RefreshInfo(data);
        RefreshButtons(data);
    }

    private void RefreshInfo(WeaponData data)
    {
        for(int i = 0; i < InfoItems.Length; i++)
        {
            // Row order in InfoItems decides the type: element 0 is damage, 1 ammo, 2 reload.
            InfoItems[i].init(data, i + 1);
        }
    }

    private void RefreshButtons(WeaponData data)
    {
        if (data.isBuy)
        {
            // The weapon's ID is compared with WeaponIndex, the same kind of value OnEnable uses
            // as _index.
            if (data.ID == GlobalData.instance.WeaponIndex)
            {
                InstallButton.interactable = false;
                // Expects a child named Name that holds a Text; if it is missing, Find returns
                // null and this line throws.
                InstallButton.transform.Find("Name").GetComponent<Text>().text = "INSTALLED";
            }
            else
            {
                InstallButton.interactable = true;
                InstallButton.transform.Find("Name").GetComponent<Text>().text = "INSTALL";
                InstallButton.onClick.RemoveAllListeners();
                // The listener is replaced on each refresh, so the button acts only on the weapon
                // currently shown.
                InstallButton.onClick.AddListener(() => InstallWeapon(data));
            }
            InstallButton.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(false);
        }
        else
        {
            BuyButton.onClick.RemoveAllListeners();
            BuyButton.onClick.AddListener(() => OnBuyClick(data));
            BuyPrice.text = data.Price.ToString();
            InstallButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
        }
    }

    public void OnLeftClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        _index--;
        if (_index < 0)
        {
            // Stepping left from 0 wraps to the last weapon; with 5 weapons, 0 becomes 4.
            _index = WeaponDataManager.instance.WeaponDatas.Count - 1;
        }
        DisplayManager.instance.ExchangeTarget(_index);
        RefreshPage();
    }

    public void OnRightClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        _index++;
        if (_index >= WeaponDataManager.instance.WeaponDatas.Count)
        {
            // Stepping past the last weapon wraps back to the first.
            _index = 0;
        }
        DisplayManager.instance.ExchangeTarget(_index);
        RefreshPage();
    }

    private void OnBuyClick(WeaponData data)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        // Weapons are bought with diamonds, while attribute upgrades in WeaponInfoItem spend gold.
        if (GlobalData.instance.GameDiamond >= data.Price)
        {
            GlobalData.instance.GameDiamond -= data.Price;
            WeaponDataManager.instance.ActivateWeapon(data.ID);
            PageLogManager.SendLog(PageLog.BuyWeapon);
            TopBar.instance.UpdateBar();
            // The refresh swaps the buy button for the install button and enables the upgrade
            // buttons now that the weapon is bought.
            RefreshPage();
        }
        else
        {
            Singleton<UiManager>.Instance.ShowLackOfMoney(1, data.Price - GlobalData.instance.GameDiamond);
        }
    }

    private void InstallWeapon(WeaponData data)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        WeaponDataManager.instance.InstallWeapon(data.ID);
        RefreshPage();
    }

    public void OnFreeDiamondClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        // The reward popup is handed to the advertisement manager as a callback rather than shown
        // here.
        AdvertisementManager.instance.ShowAdvertisement(AdvertisementPosition.RewardVideo, () => Singleton<UiManager>.Instance.ShowRewardPopup(AwardType.Diamond, 2));
    }
}
