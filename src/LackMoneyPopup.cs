/*
 * Popup offered when the player lacks gold or diamonds. SetNearestTarget must run before the popup
 * is enabled, because OnEnable builds its text from the CurrencyType and TargetID it stores. The
 * buy button sends a charge for that store entry through GMGSDK and credits its contents on
 * success. The free button grants a fixed amount after an advertisement. Both buttons close the
 * popup first and update TopBar when the reward arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LackMoneyPopup : MonoBehaviour
{
    public Transform Content;

    public Text Title;

    public Text Message;

    /// <summary>
    /// 0 means gold. Any other value is treated as diamonds.
    /// </summary>
    int CurrencyType;

    /// <summary>
    /// The ID field of the chosen store entry. OnEnable and OnBuyClick use it as an index into
    /// StoreDatas.
    /// </summary>
    int TargetID;

    int PageID = 9;

    /// <summary>
    /// Holds the values 0 to 6, so ItemID[TargetID - 1] is TargetID - 1 for TargetIDs 1 to 7.
    /// </summary>
    int[] ItemID = { 0, 1, 2, 3, 4, 5, 6 };

    void OnEnable()
    {
        if (CurrencyType == 0)
        {
            Title.text = "No Enough Golds!";
            Message.text = "Do You Want to Buy " + GlobalData.instance.StoreDatas[TargetID].Golds + " Golds?";
        }
        else
        {
            Title.text = "No Enough Diamonds!";
            Message.text = "Do You Want to Buy " + GlobalData.instance.StoreDatas[TargetID].Diamonds + " Diamonds?";
        }
        Content.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Picks the first of store entries 2, 3, 4 (gold) or 5, 6, 7 (diamonds) whose amount is
    /// strictly greater than lack. If none is, it takes the largest entry. A lack equal to entry
    /// 2's Golds therefore moves on to entry 3.
    /// </summary>
    public void SetNearestTarget(int type, int lack)
    {
        CurrencyType = type;

        if (type == 0)
        {
            if (lack < GlobalData.instance.StoreDatas[2].Golds)
            {
                TargetID = GlobalData.instance.StoreDatas[2].ID;
            }
            else if (lack < GlobalData.instance.StoreDatas[3].Golds)
            {
                TargetID = GlobalData.instance.StoreDatas[3].ID;
            }
            else if (lack < GlobalData.instance.StoreDatas[4].Golds)
            {
                TargetID = GlobalData.instance.StoreDatas[4].ID;
            }
            else
            {
                TargetID = GlobalData.instance.StoreDatas[4].ID;
            }
        }
        else
        {
            if (lack < GlobalData.instance.StoreDatas[5].Diamonds)
            {
                TargetID = GlobalData.instance.StoreDatas[5].ID;
            }
            else if (lack < GlobalData.instance.StoreDatas[6].Diamonds)
            {
                TargetID = GlobalData.instance.StoreDatas[6].ID;
            }
            else if (lack < GlobalData.instance.StoreDatas[7].Diamonds)
            {
                TargetID = GlobalData.instance.StoreDatas[7].ID;
            }
            else
            {
                TargetID = GlobalData.instance.StoreDatas[7].ID;
            }
        }
    }

    public void OnBuyClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // The popup is closed before the charge starts, so the callback only touches GlobalData
        // and TopBar.
        Singleton<UiManager>.Instance.ClosePopup();

        GMGSDK.DoCharge(TargetID, true, ItemID[TargetID - 1], PageID, (result) =>
        {
            if (result)
            {
                // An entry can hold gold, diamonds or both. Each amount is added only when it is
                // positive.
                if (GlobalData.instance.StoreDatas[TargetID].Golds > 0)
                {
                    GlobalData.instance.GameGold += GlobalData.instance.StoreDatas[TargetID].Golds;
                }

                if (GlobalData.instance.StoreDatas[TargetID].Diamonds > 0)
                {
                    GlobalData.instance.GameDiamond += GlobalData.instance.StoreDatas[TargetID].Diamonds;
                }

                TopBar.instance.UpdateBar();
            }
            else
            {
                Singleton<UiManager>.Instance.ShowMessage("Buy Failed");
            }
        });
    }

    public void OnFreeClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        Singleton<UiManager>.Instance.ClosePopup();

        // The reward is fixed and does not depend on TargetID: 2000 gold or 2 diamonds, chosen by
        // CurrencyType.
        AdvertisementManager.instance.ShowAdvertisement(-6, () =>
        {
            if (CurrencyType == 0)
            {
                GlobalData.instance.GameGold += 2000;
            }
            else
            {
                GlobalData.instance.GameDiamond += 2;
            }

            TopBar.instance.UpdateBar();
        });
    }

    public void Close()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.BackClip);

        Singleton<UiManager>.Instance.ClosePopup();
    }



}
