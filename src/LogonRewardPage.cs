/*
 * Daily login reward page. Awake creates one row from the "UI/LogonItem" prefab per
 * LogonDataManager entry. RefreshPage, which runs on each enable, fills the rows from the data and
 * from GlobalData.LogonDays: entries up to and including today are collectable until they are
 * taken. The collect buttons and the ad-backed double button close the interface and ask
 * LogonDataManager to grant the reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Holds the widgets of one row. LogonRewardPage fills them in RefreshPage.
/// </summary>
public class LogonRewardItem : MonoBehaviour
{
    public Text Title;
    public Image Icon;
    public Button CollectButton;

    public Transform Rewards;
    public Text Golds;
    public Text Diamonds;

    public Text Describe;
}

public class LogonRewardPage : MonoBehaviour
{
    public Transform ItemRoot;

    public Button DoubleCollect;

    public Sprite[] RewardIcons;

    List<LogonRewardItem> LogonItems = new List<LogonRewardItem>();

    void Awake()
    {
        for (int i = 0; i < LogonDataManager.instance.GameLogonDatas.Count; i++)
        {
            // The index is copied so that each click listener captures its own row number rather
            // than the loop variable.
            int id = i;

            GameObject go = Instantiate(Resources.Load("UI/LogonItem")) as GameObject;

            go.transform.SetParent(ItemRoot);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            LogonRewardItem logonItem = go.GetComponent<LogonRewardItem>();

            logonItem.CollectButton.onClick.AddListener(() => OnCollectClick(id));

            LogonItems.Add(logonItem);
        }
    }

    void OnEnable()
    {
        RefreshPage();
    }

    public void RefreshPage()
    {
        for (int i = 0; i < LogonItems.Count; i++)
        {
            LogonItems[i].Title.text = LogonDataManager.instance.GameLogonDatas[i].Title;

            // RewardIcons needs at least as many sprites as there are logon entries.
            LogonItems[i].Icon.sprite = RewardIcons[i];

            // Type 0 rows show gold and diamond amounts. Other types show fixed text instead.
            if (LogonDataManager.instance.GameLogonDatas[i].Type == 0)
            {
                // DoubleCollect follows today's entry (LogonDays - 1), the one the double reward pays.
                if (i == GlobalData.instance.LogonDays - 1)
                {
                    DoubleCollect.gameObject.SetActive(true);
                }
                LogonItems[i].Rewards.gameObject.SetActive(true);
                LogonItems[i].Describe.gameObject.SetActive(false);
                LogonItems[i].Golds.text = LogonDataManager.instance.GameLogonDatas[i].Golds.ToString();
                LogonItems[i].Diamonds.text = LogonDataManager.instance.GameLogonDatas[i].Diamonds.ToString();
            }
            else
            {
                LogonItems[i].Rewards.gameObject.SetActive(false);
                LogonItems[i].Describe.gameObject.SetActive(true);
                LogonItems[i].Describe.text = "OFF-ROAD\nGENERALS";
                // If today's entry is not type 0, the double button is hidden. If neither branch
                // matches today, the button keeps its last state.
                if (i == GlobalData.instance.LogonDays - 1)
                {
                    DoubleCollect.gameObject.SetActive(false);
                }
            }

            if (LogonDataManager.instance.GameLogonDatas[i].isCollected)
            {
                LogonItems[i].CollectButton.gameObject.SetActive(false);
            }
            else
            {
                LogonItems[i].CollectButton.gameObject.SetActive(true);
                // Only rows before LogonDays can be clicked. With LogonDays 3, rows 0, 1 and 2 are
                // active and later rows are shown but disabled.
                if (i < GlobalData.instance.LogonDays)
                {
                    LogonItems[i].CollectButton.interactable = true;
                }
                else
                {
                    LogonItems[i].CollectButton.interactable = false;
                }
            }
        }
    }

    void OnCollectClick(int key)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        Singleton<UiManager>.Instance.CloseSecondaryInterface();
        Singleton<UiManager>.Instance.ShowTopBar(true, true);

        // false asks for the normal, not doubled, reward.
        LogonDataManager.instance.GetReward(key, false);
    }

    public void OnDoubleCollectClick()
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);

        // The reward is granted only inside the advertisement callback.
        AdvertisementManager.instance.ShowAdvertisement(-3, () =>
        {
            Singleton<UiManager>.Instance.ShowTopBar(true, true);
            Singleton<UiManager>.Instance.CloseSecondaryInterface();
            LogonDataManager.instance.GetReward(GlobalData.instance.LogonDays - 1, true);
        });
    }
}
