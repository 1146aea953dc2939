using UnityEngine;

/// <summary>
/// Plain serializable record for one shop item and the currency it grants.
/// </summary>
[System.Serializable]
public class StoreData
{
    //商品ID
    public int ID;
    //商品名称
    public string Name;
    //金币
    public int Golds;
    //钻石
    public int Diamonds;
    //价格
    public int Price;
    //购买按钮名称
    public string ButtonName;
}
