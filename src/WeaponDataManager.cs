// Owned guns and their upgrade levels, saved in PlayerPrefs; CarDataManager's twin for guns.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the weapon list, seeded from the inspector prices and then overwritten by saved progress.
/// </summary>
public class WeaponDataManager : MonoBehaviour
{
    public static WeaponDataManager instance;
    [HideInInspector]
    public List<WeaponData> WeaponDatas = new List<WeaponData>();

    public const int TotalWeapons = 3;
    public const int MaxAttributeLevel = 5;

    // 价格(钻石)
    public int[] WeaponPrices;
    void Awake()
    {
        instance = this;
        init();
    }
    /// <summary>
    /// 初始化枪械信息
    /// </summary>
    void init()
    {
        // WeaponPrices needs at least TotalWeapons entries. Weapon 0 starts owned.
        for (int i = 0; i < TotalWeapons; i++)
        {
            WeaponData weapon = new WeaponData();
            weapon.ID = i;
            weapon.Price = WeaponPrices[i];
            weapon.isBuy = i == 0;
            WeaponDatas.Add(weapon);
        }
        ReadDatas();
        // Writes the default record on first launch, as CarDataManager does.
        SaveDatas();
    }
    /// <summary>
    /// 获得指定枪械信息
    /// </summary>
    public WeaponData GetWeaponData(int id)
    {
        for (int i = 0; i < WeaponDatas.Count; i++)
        {
            if (WeaponDatas[i].ID == id)
            {
                return WeaponDatas[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 激活指定枪械
    /// </summary>
    public void ActivateWeapon(int id)
    {
        GetWeaponData(id).isBuy = true;
        SaveDatas();
    }
    /// <summary>
    /// 装备指定枪械
    /// </summary>
    public void InstallWeapon(int id)
    {
        // The setter stores the index in PlayerPrefs.
        GlobalData.instance.WeaponIndex = id;
    }
    /// <summary>
    /// 获得指定枪械属性
    /// </summary>
    public WeaponAttribute GetWeaponAttribute(int id, int type)
    {
        WeaponAttribute attribute = null;
        for (int i = 0; i < GlobalData.instance.WeaponAttributes.Count; i++)
        {
            if (GlobalData.instance.WeaponAttributes[i].ID == id && GlobalData.instance.WeaponAttributes[i].Type == type)
            {
                attribute = GlobalData.instance.WeaponAttributes[i];
            }
        }
        return attribute;
    }
    /// <summary>
    /// 提升枪械属性
    /// </summary>
    public void AttributeUpgrade(int id, int type)
    {
        // Types are 1 damage, 2 magazine and 3 reload; any other type changes nothing but still
        // saves.
        WeaponData weapon = GetWeaponData(id);
        switch (type)
        {
            case 1:
                if (weapon.DamageLevel < MaxAttributeLevel)
                {
                    weapon.DamageLevel++;
                }
                break;
            case 2:
                if (weapon.BulletLevel < MaxAttributeLevel)
                {
                    weapon.BulletLevel++;
                }
                break;
            case 3:
                if (weapon.ReloadLevel < MaxAttributeLevel)
                {
                    weapon.ReloadLevel++;
                }
                break;
        }
        SaveDatas();
    }
    /// <summary>
    /// 保存枪械数据
    /// </summary>
    void SaveDatas()
    {
        // Format is isBuy_damage_bullet_reload per weapon, weapons joined by commas, e.g.
        // "1_2_0_0,0_0_0_0,0_0_0_0".
        string datas = string.Empty;
        for (int i = 0; i < WeaponDatas.Count; i++)
        {
            string dataStr = string.Empty;
            dataStr += WeaponDatas[i].isBuy ? "1_" : "0_";
            dataStr += WeaponDatas[i].DamageLevel.ToString() + "_";
            dataStr += WeaponDatas[i].BulletLevel.ToString() + "_";
            dataStr += WeaponDatas[i].ReloadLevel.ToString();
            if (i < WeaponDatas.Count - 1)
            {
                datas += dataStr + ",";
            }
            else
            {
                datas += dataStr;
            }
        }
        PlayerPrefs.SetString(BasicDatas.GunSaveData, datas);
    }

    void ReadDatas()
    {
        // "NULL" is the default that marks no save yet; entries follow save order.
        string datas = PlayerPrefs.GetString(BasicDatas.GunSaveData, "NULL");
        if (datas != "NULL")
        {
            string[] result = datas.Split(',');
            for (int i = 0; i < result.Length; i++)
            {
                string[] weaponInfo = result[i].Split('_');
                WeaponDatas[i].isBuy = int.Parse(weaponInfo[0]) == 1;
                WeaponDatas[i].DamageLevel = int.Parse(weaponInfo[1]);
                WeaponDatas[i].BulletLevel = int.Parse(weaponInfo[2]);
                WeaponDatas[i].ReloadLevel = int.Parse(weaponInfo[3]);
            }
        }
    }
}
