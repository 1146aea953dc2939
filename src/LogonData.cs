using UnityEngine;

/// <summary>
/// One daily reward entry; isCollected is the per-day claimed flag.
/// </summary>
[System.Serializable]
public class LogonData {
    //奖品名称
    public string Title;
    //奖品类型
    public int Type;
    //金币
    public int Golds;
    //钻石
    public int Diamonds;
    //是否已领取
    public bool isCollected;
}
