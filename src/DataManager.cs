/*
 * Static helpers for three jobs: binary save files under Application.persistentDataPath, deep
 * copies through BinaryFormatter, and lists of objects read from XML text assets in Resources.
 * SaveData, ReadData and DeleteData all build the file path as path plus name plus ".bin", so the
 * same name always reaches the same file. LoadData creates a T for each matching XML element and
 * fills its public fields from that element's attributes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.IO;
using UnityEngine;

public static class DataManager
{
    public static string path = Application.persistentDataPath + "/";
    /// <summary>
    /// Copies by serializing to a memory stream and deserializing back, so obj and everything it
    /// references must be serializable, or Serialize throws.
    /// </summary>
    public static T Clone<T>(T obj)
    {
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(memStream, obj);
        memStream.Position = 0;
        return (T)bf.Deserialize(memStream);
    }


    public static void SaveData<T>(string name, T obj)
    {

        // FileMode.Create truncates any existing file.
        using Stream stream = new FileStream(path + name + ".bin", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(stream, obj);
    }
    public static T ReadData<T>(string name)
    {
        using Stream stream = new FileStream(path + name + ".bin", FileMode.Open, FileAccess.Read, FileShare.Read);
        BinaryFormatter bf = new BinaryFormatter();
        T obj = (T)bf.Deserialize(stream);
        return obj;
    }
    public static void DeleteData(string name)
    {
        File.Delete(path + name + ".bin");
    }

    /// <summary>
    /// Only direct children that have attributes and whose tag equals tag become items. A field is
    /// set only when an attribute with exactly its name exists; other fields keep their defaults.
    /// Array fields must be int arrays and generic fields must be List&lt;int&gt;, since those are
    /// the only converters used.
    /// </summary>
    public static List<T> LoadData<T>(string xmlName, string tag)
    {
        //获得T类型的字段
        FieldInfo[] fs = typeof(T).GetFields();

        var str = UnityEngine.Resources.Load(xmlName).ToString();
        var xmlParser = new Mono.Xml.SecurityParser();
        xmlParser.LoadXml(str);
        var xml = xmlParser.ToXml();
        List<T> list = new List<T>();
        foreach (SecurityElement son in xml.Children)
        {
            // An instance is created for every child, but only the matching ones are added to the
            // list.
            T t = Activator.CreateInstance<T>();
            if (son.Attributes != null && son.Tag == tag)
            {
                for (int i = 0; i < fs.Length; i++)
                {
                    if (son.Attribute(fs[i].Name) != null)
                    {
                        //如果字段的数据类型是数组
                        if (fs[i].FieldType.IsArray)
                        {
                            fs[i].SetValue(t, StringToArray(son.Attribute(fs[i].Name)));
                        }
                        else if (fs[i].FieldType.IsGenericType)
                        {
                            fs[i].SetValue(t, StringToList(son.Attribute(fs[i].Name)));
                        }
                        else
                        {
                            // The invariant culture reads decimal text such as "1.5" the same on
                            // every device.
                            fs[i].SetValue(t, Convert.ChangeType(son.Attribute(fs[i].Name), fs[i].FieldType, System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                }
                list.Add(t);
            }
        }
        return list;
    }

    private static int[] StringToArray(string str)
    {
        // Splits on commas and parses each piece, so "3,5,8" gives {3, 5, 8}. An empty string
        // splits to one empty piece, which makes int.Parse throw.
        string[] strs = str.Split(',');
        int[] arr = new int[strs.Length];

        for (int i = 0; i < strs.Length; i++)
        {
            arr[i] = int.Parse(strs[i]);
        }
        return arr;
    }

    private static List<int> StringToList(string str)
    {
        // Same parsing as StringToArray, returned as a List<int> for generic fields.
        string[] strs = str.Split(',');
        List<int> list = new List<int>();
        for (int i = 0; i < strs.Length; i++)
        {
            list.Add(int.Parse(strs[i]));
        }
        return list;
    }

}
