using UnityEngine;
/// <summary>
/// 商店导出数据类
/// </summary>
[System.Serializable]
public class CarAttribute
{
    //汽车ID
    public int CarID;
    //属性类型
    public int Type;
    //属性参数
    public int[] Value;
    //等级消耗
    public int[] Cost;
}
