using UnityEngine;

/// <summary>
/// The *Level fields are indexes into the matching CarAttribute Value arrays.
/// </summary>
[System.Serializable]
public class CarData {
    //汽车ID
    public int ID;
    //汽车名称
    public string Name;
    //能量
    public int Armor;
    //能量等级
    public int ArmorLevel;
    //操控
    public int Operate;
    //操控等级
    public int OperateLevel;
    //重量
    public int Weight;
    //重量等级
    public int WeightLevel;
    //价格
    public int Price;
    //是否已购买
    public bool isBuy;
}
