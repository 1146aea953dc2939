/*
 * Drives the car selection screen: browsing cars through a wrapping GlobalData.CarIndex, buying a
 * car not yet owned with gold, upgrading an owned car's three attributes, and moving on to
 * missions, weapons, sharing or the game. CurrentPageIndex picks the main view (0) or the upgrade
 * view (1), and RefreshPage reads it with the car's isBuy flag to choose which button groups tween
 * on or off screen and which camera DisplayManager uses. Entering places panels off screen and
 * tweens them in; leaving runs LeavePage, which tweens them out and calls its callback after 0.5
 * seconds. Attribute types 1, 2 and 3 stand for armor, operate and weight throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectCarPage : MonoBehaviour
{
    public Transform InfoPart;
    public Transform MainButtons;
    public Transform UpgradeButtons;

    public Button LeftButton;
    public Button RightButton;
    public Button BuyButton;
    public Button ShareButton;
    public Text GoldBuyPrice;
    public Text DiamondBuyPrice;

    public Text CarName;

    public Text ArmorText;
    public Slider ArmorSlider;
    public Text OperateText;
    public Slider OperateSlider;
    public Text WeightText;
    public Slider WeightSlider;

    public Image MissionTip;
    public Image UpgradeTip;

    /// <summary>
    /// Entry i is set up for attribute type i + 1, so the list order must be armor, operate,
    /// weight.
    /// </summary>
    public List<UpgradeButton> UpgradeButtonList = new List<UpgradeButton>();
    
    private int CurrentPageIndex = 0;
    /// <summary>
    /// Stays null until the promotion callback in Awake delivers a non-empty list; OnMoreGameClick
    /// checks for null before using it.
    /// </summary>
    private GameShowData PushData;

    void Awake()
    {
        GMGSDK.GetGamePromotionData(false,101, delegate (List<GameShowData> datas)
        {
            if (datas == null || datas.Count == 0)
            {
                return;
            }
            // One entry is picked at random from the returned list.
            this.PushData = datas[Random.Range(0, datas.Count)];
        });
    }

    void OnEnable()
    {
        // Every visit starts in the main view, even if the page was left in the upgrade view.
        CurrentPageIndex = 0;

        AdvertisementManager.instance.ShowAdvertisement(1, null);
        PageLogManager.SendLog(8);
        RefreshInfo(CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex));
        UpgradeTip.gameObject.SetActive(ShowUpgradeTip());
        // The share button shows only when CanShare finds no share stored for today's date.
        ShareButton.gameObject.SetActive(CanShare());
        StartCoroutine(EnterPage());
    }

    #region pageEnter functions

    IEnumerator EnterPage()
    {
        Singleton<UiManager>.Instance.ShowTopBar(true, true);

        // Panels start at off-screen positions so each tween slides them in; leaving later moves
        // them back to the same coordinates.
        InfoPart.localPosition = new Vector3(-860f, 210f, 0f);
        InfoPart.DOLocalMoveX(-420, 0.5f).SetEase(Ease.OutBack);

        RightButton.transform.localPosition = new Vector3(750, -50f, 0f);
        RightButton.transform.DOLocalMoveX(500, 0.5f);
        LeftButton.transform.localPosition = new Vector3(-750f, -50f, 0f);
        LeftButton.transform.DOLocalMoveX(-500, 0.5f);

        UpgradeButtons.gameObject.SetActive(false);
        UpgradeButtons.localPosition = new Vector3(0, -520f, 0f);

        // An owned car gets the main buttons; a car not yet owned gets the buy button with its
        // gold price.
        if (CarDataManager.instance.CarDatas[GlobalData.instance.CarIndex].isBuy)
        {
            MainButtons.gameObject.SetActive(true);
            MainButtons.localPosition = new Vector3(150f, -450f, 0f);
            MainButtons.DOLocalMoveY(-295f, 0.5f);

            BuyButton.gameObject.SetActive(false);
            BuyButton.transform.localPosition = new Vector3(0, -450f, 0);

            MissionTip.gameObject.SetActive(MissionDataManager.instance.IsMissionComplete());

        }
        else
        {
            MainButtons.gameObject.SetActive(false);
            MainButtons.localPosition = new Vector3(150f, -450f, 0f);
            
            GoldBuyPrice.text = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex).Price.ToString();
            BuyButton.gameObject.SetActive(true);
            BuyButton.transform.localPosition = new Vector3(0, -450f, 0);
            BuyButton.transform.DOLocalMoveY(-240, 0.5f);
        }

        // Waits for the 0.5-second tweens before switching camera, target and auto-rotation.
        yield return new WaitForSeconds(0.5f);
        DisplayManager.instance.ExchangeCamera(DisplayManager.DisplayPageEnum.CarInfo);
        DisplayManager.instance.ExchangeTarget(GlobalData.instance.WeaponIndex);
        DisplayManager.instance.autoRotate = true;

        // The logon reward page may open on top once the entry animation has finished.
        if (LogonDataManager.instance.CanShowPage())
        {
            Singleton<UiManager>.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.LogonRewardPage);
        }
    }

    /// <summary>
    /// Tweens the panels out, then calls callback after the same 0.5 seconds, so the next page
    /// opens only once they are off screen.
    /// </summary>
    IEnumerator LeavePage(UnityEngine.Events.UnityAction callback)
    {
        BuyButton.gameObject.SetActive(false);
        Singleton<UiManager>.Instance.ShowTopBar(false, true);
        InfoPart.DOLocalMoveX(-860f, 0.5f);
        MainButtons.DOLocalMoveY(-450f, 0.5f);
        RightButton.transform.DOLocalMoveX(750, 0.5f);
        LeftButton.transform.DOLocalMoveX(-750, 0.5f);

        yield return new WaitForSeconds(0.5f);
        callback();
    }
    #endregion

    #region carselect functions

    public void RefreshPage()
    {
        CarData data = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex);

        RefreshInfo(data);
        // Pauses tweens still running on these objects, so the moves below start from where the
        // last animation stopped; a paused tween's OnComplete, such as hiding a button, does not
        // run.
        MainButtons.DOPause();
        RightButton.transform.DOPause();
        LeftButton.transform.DOPause();
        BuyButton.transform.DOPause();
        UpgradeButtons.DOPause();

        if (data.isBuy)
        {
            if (CurrentPageIndex == 0)
            {
                //info part change display
                DisplayManager.instance.ExchangeCamera(DisplayManager.DisplayPageEnum.CarInfo);

                MainButtons.gameObject.SetActive(true);
                MainButtons.DOLocalMoveY(-295f, 0.5f);

                RightButton.gameObject.SetActive(true);
                RightButton.transform.DOLocalMoveX(500, 0.5f);
                LeftButton.gameObject.SetActive(true);
                LeftButton.transform.DOLocalMoveX(-500, 0.5f);

                // The button is deactivated only once its slide down has finished, so it stays
                // visible during the move.
                BuyButton.transform.DOLocalMoveY(-450f, 0.5f).OnComplete(delegate
                {
                    BuyButton.gameObject.SetActive(false);
                });

                UpgradeButtons.DOLocalMoveY(-520f, 0.5f).OnComplete(delegate
                {
                    UpgradeButtons.gameObject.SetActive(false);
                });
            }
            else if (CurrentPageIndex == 1)
            {
                DisplayManager.instance.ExchangeCamera(DisplayManager.DisplayPageEnum.CarUpgrade);
                
                UpgradeButtons.gameObject.SetActive(true);
                UpgradeButtons.DOLocalMoveY(-220f, 0.5f);

                MainButtons.DOLocalMoveY(-450f, 0.5f).OnComplete(delegate
                {
                    MainButtons.gameObject.SetActive(false);
                });

                BuyButton.transform.DOLocalMoveY(-450f, 0.5f).OnComplete(delegate
                {
                    BuyButton.gameObject.SetActive(false);
                });

                LeftButton.transform.DOLocalMoveX(-750, 0.5f).OnComplete(delegate
                {
                    LeftButton.gameObject.SetActive(false);
                });

                RightButton.transform.DOLocalMoveX(750, 0.5f).OnComplete(delegate
                {
                    RightButton.gameObject.SetActive(false);
                });
                // Upgrade buttons are rebuilt for the shown car on each entry into the upgrade
                // view.
                RefreshUpgradeButtons(data);
            }
        }
        else
        {
            // A car that is not owned shows the upgrade camera and the buy button, whatever
            // CurrentPageIndex holds.
            DisplayManager.instance.ExchangeCamera(DisplayManager.DisplayPageEnum.CarUpgrade);
            
            MainButtons.DOLocalMoveY(-450f, 0.5f).OnComplete(delegate
            {
                MainButtons.gameObject.SetActive(false);
            });

            GoldBuyPrice.text = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex).Price.ToString();
            BuyButton.gameObject.SetActive(true);
            BuyButton.transform.DOLocalMoveY(-240, 0.5f);
        }
    }
    
    /// <summary>
    /// Returns true when any attribute is below MaxAttributeLevel and the current gold covers its
    /// next cost, found at Cost[current level]; for example ArmorLevel 2 with Cost[2] = 400 and 450
    /// gold gives true. The level test comes first, so Cost is indexed only below the maximum
    /// level.
    /// </summary>
    public bool ShowUpgradeTip()
    {
        CarData data = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex);

        CarAttribute armorAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 1);
        CarAttribute operateAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 2);
        CarAttribute weightAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 3);

        if ((data.ArmorLevel < CarDataManager.MaxAttributeLevel && GlobalData.instance.GameGold >= armorAttribute.Cost[data.ArmorLevel])
            ||
            (data.OperateLevel < CarDataManager.MaxAttributeLevel && GlobalData.instance.GameGold >= operateAttribute.Cost[data.OperateLevel])
            ||
            (data.WeightLevel < CarDataManager.MaxAttributeLevel && GlobalData.instance.GameGold >= weightAttribute.Cost[data.WeightLevel])
         )
        {
            return true;
        }
        return false;
    }

    void RefreshInfo(CarData data)
    {
        CarName.text = data.Name;

        CarAttribute armorAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 1);
        // Value is indexed by the current level; each slider has a fixed maximum (1200, 120, 100)
        // and tweens to the new value over 0.2 seconds.
        ArmorText.text = armorAttribute.Value[data.ArmorLevel].ToString();
        ArmorSlider.maxValue = 1200f;
        ArmorSlider.DOValue(armorAttribute.Value[data.ArmorLevel], 0.2f);

        CarAttribute operateAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 2);
        OperateText.text = operateAttribute.Value[data.OperateLevel].ToString();
        OperateSlider.maxValue = 120f;
        OperateSlider.DOValue(operateAttribute.Value[data.OperateLevel], 0.2f);

        CarAttribute weightAttribute = CarDataManager.instance.GetCarAttribute(data.ID, 3);
        WeightText.text = weightAttribute.Value[data.WeightLevel].ToString();
        WeightSlider.maxValue = 100f;
        WeightSlider.DOValue(weightAttribute.Value[data.WeightLevel], 0.2f);
    }

    void RefreshUpgradeButtons(CarData data)
    {
        for (int i = 0; i < UpgradeButtonList.Count; i++)
        {
            // Copied each pass so every lambda captures its own type; all closures share the
            // loop's i, which would equal UpgradeButtonList.Count by the time of a click.
            int index = i;
            // Clearing old listeners first keeps repeated refreshes from stacking handlers, so one
            // click upgrades once.
            UpgradeButtonList[i].BuyPart.onClick.RemoveAllListeners();
            UpgradeButtonList[i].FreePart.onClick.RemoveAllListeners();
            UpgradeButtonList[i].init(data, i + 1);
            // The buy and free parts both call the same upgrade handler.
            UpgradeButtonList[i].BuyPart.onClick.AddListener(() => OnUpgradeClick(data, index + 1));
            UpgradeButtonList[i].FreePart.onClick.AddListener(() => OnUpgradeClick(data, index + 1));
        }
    }

    public void OnUpgradeClick(CarData data, int type)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        CarAttribute attribute = CarDataManager.instance.GetCarAttribute(data.ID, type);

        int cost = 0;
        // The cost is taken at the attribute's current level; any type other than 1 or 2 falls
        // through to the weight level.
        if (type == 1)
        {
            cost = attribute.Cost[data.ArmorLevel];
        }
        else if (type == 2)
        {
            cost = attribute.Cost[data.OperateLevel];
        }
        else
        {
            cost = attribute.Cost[data.WeightLevel];
        }

        if (GlobalData.instance.GameGold >= cost)
        {
            GameAudioManager.Instance.Play(GameAudioManager.Instance.LevelUpClip);

            DisplayManager.instance.UpgradeParticle.Play();

            GlobalData.instance.GameGold -= cost;
            CarDataManager.instance.AttributeUpgrade(data.ID, type);
            PageLogManager.SendLog(3);
        }
        else
        {
            // With a cost of 300 and 120 gold, the lack shown is 180 and nothing is upgraded.
            int lack = cost - GlobalData.instance.GameGold;
            Singleton<UiManager>.Instance.ShowLackOfMoney(0, lack);
        }

        // Info, buttons and top bar are redrawn whether or not the upgrade went through.
        RefreshInfo(data);
        RefreshUpgradeButtons(data);
        TopBar.instance.UpdateBar();
    }
    
    public void OnLeftClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // Moving left from index 0 wraps to the last car, CarDatas.Count - 1.
        GlobalData.instance.CarIndex--;
        if (GlobalData.instance.CarIndex < 0)
        {
            GlobalData.instance.CarIndex = CarDataManager.instance.CarDatas.Count - 1;
        }

        DisplayManager.instance.ExchangeTarget(GlobalData.instance.WeaponIndex);
        RefreshPage();
    }

    public void OnRightClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        GlobalData.instance.CarIndex++;
        // Moving right past the last car wraps to index 0.
        if (GlobalData.instance.CarIndex == CarDataManager.instance.CarDatas.Count)
        {
            GlobalData.instance.CarIndex = 0;
        }

        DisplayManager.instance.ExchangeTarget(GlobalData.instance.WeaponIndex);
        RefreshPage();
    }

    public void BuyCar()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // Gold is taken and ActivateCar called only when the balance covers the car's price;
        // otherwise the shortfall is shown.
        if (GlobalData.instance.GameGold >= CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex).Price)
        {
            GlobalData.instance.GameGold -= CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex).Price;
            TopBar.instance.UpdateBar();

            CarDataManager.instance.ActivateCar(GlobalData.instance.CarIndex);
            PageLogManager.SendLog(0);
            // Refreshing after the purchase switches the buttons to the owned-car layout.
            RefreshPage();
        }
        else
        {
            int lack = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex).Price - GlobalData.instance.GameGold;
            Singleton<UiManager>.Instance.ShowLackOfMoney(0, lack);
        }
    }

    public void OnFreeDiamondClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        AdvertisementManager.instance.ShowAdvertisement(-1, delegate
        {
            // The reward popup opens only from the ad callback.
            Singleton<UiManager>.Instance.ShowRewardPopup(0, 2);
        });
    }

    bool CanShare()
    {
        // True unless today's date string equals the stored share date; with no share stored the
        // default "Null" never matches, so sharing is offered.
        return GameTimeManager.getCurrentTime(CurrentTime.Date) != PlayerPrefs.GetString(BasicDatas.GameShareSaveData, "Null");
    }
    public void OnFacebookShare()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        GMGSDK.ShareFacebook(delegate (bool result)
        {
            // On success the button hides, today's date is stored so CanShare stays false for the
            // rest of the day, and the reward popup opens; on failure only a message is shown.
            if (result)
            {
                ShareButton.gameObject.SetActive(false);
                PlayerPrefs.SetString(BasicDatas.GameShareSaveData, GameTimeManager.getCurrentTime(CurrentTime.Date));
                Singleton<UiManager>.Instance.ShowRewardPopup(0, 8);
            }
            else
            {
                Singleton<UiManager>.Instance.ShowMessage("SHARE FAILED");
            }
        }, string.Empty);
    }

    public void StartGame()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // The page and loading screen change only after the panels have slid out.
        StartCoroutine(LeavePage(delegate
        {
            Singleton<UiManager>.Instance.ClosePage();
            Singleton<UiManager>.Instance.ShowLoadingPage("GameScene", PageEnum.InGamePage);
        }));
    }
    public void OnMoreGameClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        PageLogManager.SendLog(2);
        // Does nothing while the promotion data has not arrived.
        if (this.PushData != null)
        {
            this.PushData.clickEvt(101);
        }
    }

    /// <summary>
    /// Parameterless overload that opens the upgrade view; the two-argument OnUpgradeClick performs
    /// the upgrade itself.
    /// </summary>
    public void OnUpgradeClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        PageLogManager.SendLog(2);
        UpgradeTip.gameObject.SetActive(false);
        CurrentPageIndex = 1;
        RefreshPage();
    }

    public void OnMissionClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        PageLogManager.SendLog(2);
        MissionTip.gameObject.SetActive(false);
        Singleton<UiManager>.Instance.ShowTopBar(true, false);
        Singleton<UiManager>.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.MissionPage);
    }
    
    public void OnWeaponClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        PageLogManager.SendLog(2);
        StartCoroutine(LeavePage(delegate
        {
            // This branch deactivates the page's own object before showing the weapon page, while
            // other exits call ClosePage.
            gameObject.SetActive(false);
            Singleton<UiManager>.Instance.ShowPage(PageEnum.WeaponPage);
        }));
    }

    /// <summary>
    /// Scans from the highest index down and selects the first owned car; if no car is owned,
    /// CarIndex is left unchanged.
    /// </summary>
    void getLastOwnCar()
    {
        for (int i = CarDataManager.instance.CarDatas.Count - 1; i >= 0; i--)
        {
            if (CarDataManager.instance.GetCarData(i).isBuy)
            {
                GlobalData.instance.CarIndex = i;
                break;
            }
        }
    }

    public void OnBack()
    {
        // In the main view an owned car leaves for the start page, while a car not owned switches
        // back to the owned car with the highest index; in the upgrade view Back returns to the
        // main view.
        if (CurrentPageIndex == 0)
        {
            CarData data = CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex);
            if (data.isBuy)
            {
                StartCoroutine(LeavePage(delegate
                {
                    Singleton<UiManager>.Instance.ClosePage();
                    Singleton<UiManager>.Instance.ShowPage(PageEnum.StartPage);
                }));
            }
            else
            {
                getLastOwnCar();
                DisplayManager.instance.ExchangeTarget(GlobalData.instance.WeaponIndex);
                RefreshPage();
            }
        }
        else if (CurrentPageIndex == 1)
        {
            CurrentPageIndex = 0;
            RefreshPage();
        }
    }
    #endregion


}
