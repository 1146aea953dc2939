// Counts how often each page-log id is sent and keeps the counts in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Page-log ids sent as (int)LogEnum; they sit beside the plain numbers SelectCarPage sends
/// (0 buy car, 2 click, 3 car upgrade, 8 car page).
/// </summary>
public enum LogEnum
{
    MainMenuLog = 1,
    ShoppingLog = 4
}

/// <summary>
/// Page-log ids of the weapon page, passed as ints.
/// </summary>
public static class PageLog
{
    public const int UpgradeWeapon = 5;
    public const int BuyWeapon = 6;
}

public static class PageLogManager
{
    // id -> times sent
    private static Dictionary<int, int> counts = new Dictionary<int, int>();

    /// <summary>
    /// Reads the saved counts, stored as "id_count" pairs joined by commas, e.g. "1_3,8_2".
    /// </summary>
    public static void Init()
    {
        counts.Clear();
        string datas = PlayerPrefs.GetString(BasicDatas.PageLogSaveData, "NULL");
        if (datas != "NULL" && datas != string.Empty)
        {
            string[] result = datas.Split(',');
            for (int i = 0; i < result.Length; i++)
            {
                string[] log = result[i].Split('_');
                counts[int.Parse(log[0])] = int.Parse(log[1]);
            }
        }
    }
    /// <summary>
    /// 记录一次页面访问
    /// </summary>
    public static void SendLog(int id)
    {
        int count;
        counts.TryGetValue(id, out count);
        counts[id] = count + 1;
        List<string> datas = new List<string>();
        foreach (KeyValuePair<int, int> pair in counts)
        {
            datas.Add(pair.Key + "_" + pair.Value);
        }
        PlayerPrefs.SetString(BasicDatas.PageLogSaveData, string.Join(",", datas));
    }
}
