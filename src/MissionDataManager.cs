// Daily and long-term missions: config from ConfigData/MissionData, progress kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission's ID is the type callers send: 0 zombies killed, 1 distance, 2 killed by car, 3 killed
/// by gun, 4 checkpoints, 5 combo, 6 seconds survived. Daily missions start again each day;
/// special ones never do.
/// </summary>
public class MissionDataManager : MonoBehaviour
{
    public static MissionDataManager instance;
    //每日任务
    [HideInInspector]
    public List<MissionData> GameMissions = new List<MissionData>();
    //长期任务
    [HideInInspector]
    public List<MissionData> SpecialMissions = new List<MissionData>();

    // Progress is "cur_complete" per mission in config order, joined by commas, e.g. "12_0,100_1".
    public const string MissionSaveData = "GAME_MISSION_SAVE_DATA";
    public const string SpecialMissionSaveData = "GAME_SPECIAL_MISSION_SAVE_DATA";

    void Awake()
    {
        instance = this;
        GameMissions = DataManager.LoadData<MissionData>("ConfigData/MissionData", "MissionData");
        SpecialMissions = DataManager.LoadData<MissionData>("ConfigData/MissionData", "SpecialMission");
        ReadData(SpecialMissions, SpecialMissionSaveData);
        // The daily progress is read back only when it was saved today; otherwise the fresh
        // config values are saved over it.
        string today = GameTimeManager.getCurrentTime(CurrentTime.Date);
        if (PlayerPrefs.GetString(BasicDatas.MissionLastRefreshDay, "NULL") == today)
        {
            ReadData(GameMissions, MissionSaveData);
        }
        else
        {
            PlayerPrefs.SetString(BasicDatas.MissionLastRefreshDay, today);
            SaveMissionData();
        }
    }
    /// <summary>
    /// 检查每日任务
    /// </summary>
    public void CheckNormalMission(int type, int value)
    {
        CheckMission(GameMissions, type, value);
    }
    /// <summary>
    /// 检查长期任务
    /// </summary>
    public void CheckSpecialMission(int type, int value)
    {
        CheckMission(SpecialMissions, type, value);
    }

    void CheckMission(List<MissionData> missions, int type, int value)
    {
        for (int i = 0; i < missions.Count; i++)
        {
            MissionData mission = missions[i];
            if (mission.ID != type || mission.Complete)
            {
                continue;
            }
            // Kill counts add up; distance, checkpoints, combo and time keep the best value.
            if (type == 0 || type == 2 || type == 3)
            {
                mission.CurrentValue += value;
            }
            else if (value > mission.CurrentValue)
            {
                mission.CurrentValue = value;
            }
            if (mission.CurrentValue >= mission.TargetValue)
            {
                mission.CurrentValue = mission.TargetValue;
                mission.Complete = true;
                SaveMissionData();
                SaveSpecialMissionData();
                // The tip shows only during a run.
                if (InGamePage.Instance != null && InGamePage.Instance.gameObject.activeInHierarchy)
                {
                    InGamePage.Instance.ShowMissionTip(mission.Describe);
                }
            }
        }
    }
    /// <summary>
    /// 是否有已完成未领奖的任务
    /// </summary>
    public bool IsMissionComplete()
    {
        return GameMissions.Exists(m => m.Complete) || SpecialMissions.Exists(m => m.Complete);
    }
    /// <summary>
    /// 领取任务奖励: pays gold and experience, then starts the mission again.
    /// </summary>
    public void ReceiveReward(MissionData mission)
    {
        if (!mission.Complete)
        {
            return;
        }
        GlobalData.instance.GameGold += mission.RewardCoins;
        GlobalData.instance.HonourExperience += mission.Experience;
        mission.CurrentValue = 0;
        mission.Complete = false;
        SaveMissionData();
        SaveSpecialMissionData();
    }
    /// <summary>
    /// 跳过任务: completes it at once, so its reward waits.
    /// </summary>
    public void CompleteMission(MissionData mission)
    {
        mission.CurrentValue = mission.TargetValue;
        mission.Complete = true;
        SaveMissionData();
        SaveSpecialMissionData();
    }
    /// <summary>
    /// 保存每日任务
    /// </summary>
    public void SaveMissionData()
    {
        SaveData(GameMissions, MissionSaveData);
    }
    /// <summary>
    /// 保存长期任务
    /// </summary>
    public void SaveSpecialMissionData()
    {
        SaveData(SpecialMissions, SpecialMissionSaveData);
    }

    void SaveData(List<MissionData> missions, string key)
    {
        List<string> datas = new List<string>();
        for (int i = 0; i < missions.Count; i++)
        {
            datas.Add(missions[i].CurrentValue + (missions[i].Complete ? "_1" : "_0"));
        }
        PlayerPrefs.SetString(key, string.Join(",", datas));
    }

    void ReadData(List<MissionData> missions, string key)
    {
        // "NULL" marks no save yet; entries beyond the configured missions are ignored.
        string datas = PlayerPrefs.GetString(key, "NULL");
        if (datas != "NULL")
        {
            string[] result = datas.Split(',');
            for (int i = 0; i < result.Length && i < missions.Count; i++)
            {
                string[] missionInfo = result[i].Split('_');
                missions[i].CurrentValue = int.Parse(missionInfo[0]);
                missions[i].Complete = int.Parse(missionInfo[1]) == 1;
            }
        }
    }
}
