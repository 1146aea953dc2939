using UnityEngine;
// 任务数据类
[System.Serializable]
public class MissionData
{
    // 任务ID
    public int ID;
    // 任务描述
    public string Describe;
    // 任务经验奖励
    public int Experience;
    // 任务目标
    public int TargetValue;
    // 任务金钱奖励
    public int RewardCoins;
    // 任务当前值
    // 比如 你要走100米才算任务完成，当前值就应该是小于100的值
    public int CurrentValue;
    // 是否完成任务
    public bool Complete;
}
