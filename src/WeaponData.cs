using UnityEngine;
/// <summary>
/// 枪械数据
/// </summary>
[System.Serializable]
public class WeaponData
{
    //枪械ID
    public int ID;
    //伤害
    public int Damage;
    //伤害等级
    public int DamageLevel;
    //子弹数
    public int BulletCount;
    //子弹数等级
    public int BulletLevel;
    //装弹时间
    public float ReloadTime;
    //装弹时间等级
    public int ReloadLevel;
    //价格
    public int Price;
    //是否已购买
    public bool isBuy;
}
