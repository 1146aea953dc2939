/*
 * Tracks which daily login rewards have been collected. It copies the reward table from GlobalData
 * into its own entries, overlays the collected flags saved in PlayerPrefs, and answers whether the
 * reward page should open. Collecting a reward grants it through the UI or car data, marks it
 * collected, and saves all flags as one comma-separated string.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogonDataManager : MonoBehaviour
{
    public static LogonDataManager instance;
    public List<LogonData> GameLogonDatas = new List<LogonData>();

    public const int MaxLogonRewardDays = 7;
    void Awake()
    {
        instance = this;
        //将GlobalData中的数据拷贝到游戏数据中
        for (int i = 0; i < GlobalData.instance.LogonDatas.Count; i++)
        {
            // Fresh copies keep the collected flag separate from GlobalData's config entries.
            // Every flag starts false so that ReadData can overwrite it.
            LogonData logon = new LogonData();
            // 标题
            logon.Title = GlobalData.instance.LogonDatas[i].Title;
            // 类型
            logon.Type = GlobalData.instance.LogonDatas[i].Type;
            // 奖励金币
            logon.Golds = GlobalData.instance.LogonDatas[i].Golds;
            // 奖励钻石
            logon.Diamonds = GlobalData.instance.LogonDatas[i].Diamonds;
            // 是否已领取
            logon.isCollected = false;
            GameLogonDatas.Add(logon);
        }
        ReadData();
    }
    // 是否可以奖励
    public bool CanShowPage()
    {
        // True only within the first seven login days, and only if some entry among the first
        // LogonDays is still uncollected, e.g. on day 3 entries 0 to 2 are checked.
        if (GlobalData.instance.LogonDays <= MaxLogonRewardDays)
        {
            for (int i = 0; i < GlobalData.instance.LogonDays; i++)
            {
                if (!GameLogonDatas[i].isCollected)
                {
                    return true;
                }
            }
        }
        return false;
    }
    // 领取奖励
    public void GetReward(int key, bool isDouble = false)
    {
        // 判断是否领取过
        if (!GameLogonDatas[key].isCollected)
        {
            // 如果奖励类型是0 则证明为普通奖励 直接发放
            if (GameLogonDatas[key].Type == 0)
            {
                // isDouble doubles both the gold and the diamonds shown in the popup.
                if (isDouble)
                {
                    UiManager.Instance.ShowRewardPopup(GameLogonDatas[key].Golds * 2, GameLogonDatas[key].Diamonds * 2);
                }
                else
                {
                    UiManager.Instance.ShowRewardPopup(GameLogonDatas[key].Golds, GameLogonDatas[key].Diamonds);
                }

            }
            // 如果奖励类型是1 则证明为车辆奖励 激活车辆 车辆已激活则奖励2000金币
            else if (GameLogonDatas[key].Type == 1)
            {
                // Type 1 is acted on only for key 1, which grants car 2 or, if it is already
                // owned, 2000 gold. Other keys of this type are just marked collected.
                if (key == 1)
                {
                    if (CarDataManager.instance.GetCarData(2).isBuy)
                    {
                        UiManager.Instance.ShowRewardPopup(2000, 0);
                    }
                    else
                    {
                        // 激活车辆
                        CarDataManager.instance.ActivateCar(2);
                        // 显示系统消息
                        UiManager.Instance.ShowMessage("Get New Car : " + CarDataManager.instance.GetCarData(2).Name);
                    }
                }
            }
            // 修改登陆数据的信息为 已领取
            GameLogonDatas[key].isCollected = true;
            // The entry is marked and saved for every type, so a second call with the same key
            // does nothing.
            SaveData();
        }
    }
    // 保存数据
    void SaveData()
    {
        // Builds one flag per entry, "1" for collected or "0" otherwise, joined by commas, e.g.
        // "1,1,0,0,0,0,0" after two of seven.
        string data = string.Empty;
        for (int i = 0; i < GameLogonDatas.Count; i++)
        {
            if (i < GameLogonDatas.Count - 1)
            {
                if (GameLogonDatas[i].isCollected)
                {
                    data += "1,";
                }
                else
                {
                    data += "0,";
                }
            }
            else
            {
                if (GameLogonDatas[i].isCollected)
                {
                    data += "1";
                }
                else
                {
                    data += "0";
                }
            }
        }
        PlayerPrefs.SetString(BasicDatas.LogonSaveData, data);
    }
    void ReadData()
    {
        // "Null" is the default returned when nothing is saved and leaves every flag false. Flags
        // are applied by position, so the saved string must not hold more entries than
        // GameLogonDatas.
        string data = PlayerPrefs.GetString(BasicDatas.LogonSaveData, "Null");
        if (data != "Null")
        {
            string[] datas = data.Split(',');
            for (int i = 0; i < datas.Length; i++)
            {
                GameLogonDatas[i].isCollected = datas[i] == "1";
            }
        }
    }
}
