/*
 * Builds the car list from Inspector arrays of names and prices, then overlays saved purchase and
 * upgrade state from PlayerPrefs. Awake sets the static instance and runs init, so the arrays must
 * be filled by then. Every purchase or upgrade edits a CarData in the list and then saves the
 * whole list again as one string.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDataManager : MonoBehaviour
{
    public static CarDataManager instance;
    [HideInInspector]
    public List<CarData> CarDatas = new List<CarData>();

    /// <summary>
    /// CarNames and CarPrices must each hold at least TotalCars entries, because init indexes both
    /// arrays by car number.
    /// </summary>
    public const int TotalCars = 5;
    public const int MaxAttributeLevel = 5;

    public string[] CarNames;
    public int[] CarPrices;
    void Awake()
    {
        instance = this;
        init();
    }
    /// <summary>
    /// 初始化汽车信息
    /// </summary>
    void init()
    {
        for(int i = 0; i < TotalCars; i++)
        {
            CarData car = new CarData();
            car.ID = i;
            car.Name = CarNames[i];
            car.Price = CarPrices[i];
            // Only car 0 starts as bought; the saved data read next can change that.
            if(i == 0)
            {
                car.isBuy = true;
            }else
            {
                car.isBuy = false;
            }
            CarDatas.Add(car);
        }
        ReadDatas();
        // Saving straight after reading writes a record even on first launch, before any saved
        // string exists.
        SaveDatas();
    }
    /// <summary>
    /// 获得指定汽车信息
    /// </summary>
    public CarData GetCarData(int id)
    {
        // Linear search by ID that returns null when nothing matches, so callers must pass an
        // existing ID.
        for(int i =0;i<CarDatas.Count;i++)
        {
            if (CarDatas[i].ID == id)
            {
                return CarDatas[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 激活指定汽车
    /// </summary>
    public void ActivateCar(int id)
    {
        GetCarData(id).isBuy = true;
        SaveDatas();
    }
    /// <summary>
    /// 获得指定汽车属性
    /// </summary>
    public CarAttribute GetCarAttribute(int id, int type)
    {
        CarAttribute attribute = null;
        // The loop does not stop at the first match, so with duplicate CarID and Type pairs the
        // last one wins. Null means no entry matched.
        for (int i = 0; i < GlobalData.instance.CarAttributes.Count; i++)
        {
            if (GlobalData.instance.CarAttributes[i].CarID == id && GlobalData.instance.CarAttributes[i].Type == type)
            {
                attribute= GlobalData.instance.CarAttributes[i];
            }
        }
        return attribute;
    }
    /// <summary>
    /// 提升汽车属性
    /// </summary>
    public void AttributeUpgrade(int id, int type)
    {
        CarData car = GetCarData(id);
        // Type 1 is armor, 2 is operate and 3 is weight. Any other type changes nothing but still
        // saves. A level already at MaxAttributeLevel, for example armor 5, stays at 5.
        switch(type)
        {
            case 1:
                if (car.ArmorLevel < MaxAttributeLevel)
                {
                    car.ArmorLevel ++;
                }
                break;
            case 2:
                if (car.OperateLevel < MaxAttributeLevel)
                {
                    car.OperateLevel ++;
                }
                break;
            case 3:
                if (car.WeightLevel < MaxAttributeLevel)
                {
                    car.WeightLevel ++;
                }
                break;
        }
        SaveDatas();
    }
    /// <summary>
    /// 保存车辆数据
    /// </summary>
    void SaveDatas()
    {
        // One entry per car, joined by commas. Each entry is the bought flag, armor, operate and
        // weight, joined by underscores. Car 0 bought with armor 2, followed by a car with nothing
        // bought or upgraded, gives "1_2_0_0,0_0_0_0".
        string datas = string.Empty;
        for (int i=0; i < CarDatas.Count; i++)
        {
            string dataStr = string.Empty;
            dataStr += CarDatas[i].isBuy ? "1_" : "0_";
            dataStr += CarDatas[i].ArmorLevel.ToString() + "_";
            dataStr += CarDatas[i].OperateLevel.ToString() + "_";
            dataStr += CarDatas[i].WeightLevel.ToString();
            if (i < CarDatas.Count - 1)
            {
                datas += dataStr + ",";
            }
            else
            {
                datas += dataStr;
            }
        }
        PlayerPrefs.SetString(BasicDatas.CarSaveData, datas);
    }

    void ReadDatas()
    {
        // "NULL" is returned only when the key is missing. Entries are applied by list position,
        // not by ID, and each needs four integer fields, or int.Parse throws.
        string datas = PlayerPrefs.GetString(BasicDatas.CarSaveData, "NULL");
        if(datas != "NULL")
        {
            string[] result = datas.Split(',');
            for (int i = 0; i < result.Length; i++)
            {
                string[] carInfo = result[i].Split('_');
                CarDatas[i].isBuy = int.Parse(carInfo[0]) == 1;
                CarDatas[i].ArmorLevel = int.Parse(carInfo[1]);
                CarDatas[i].OperateLevel = int.Parse(carInfo[2]);
                CarDatas[i].WeightLevel = int.Parse(carInfo[3]);
            }
        }        
    }
}
