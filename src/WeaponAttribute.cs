using UnityEngine;
/// <summary>
/// 枪械使用举数据类
/// </summary>
[System.Serializable]
public class WeaponAttribute
{
    //枪械ID
    public int ID;
    //属性类型
    public int Type;
    //属性参数
    public int[] Value;
    //等级消耗
    public int[] Cost;
}
