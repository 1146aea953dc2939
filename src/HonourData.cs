using UnityEngine;

/// <summary>
/// Plain serializable record; one entry per rank, holding what that level requires.
/// </summary>
[System.Serializable]
public class HonourData {
    //等级
    public int Level;
    //需要钻石
    public int Diamonds;
    //需要金币
    public int Golds;
    //需要经验
    public int Experience;
    //称呼
    public string Title;
}
