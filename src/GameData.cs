/*
 * Holds two kinds of data in static dictionaries. Read-only tables come from one JSON text asset
 * per DataFile value, with each row stored under its first column. Saved settings live in per-file
 * string maps loaded through FileManager, and every set or remove rewrites the whole file as JSON.
 * Init must run before lookups, and a settings file must be loaded with InitSerializeData before
 * writes to it are kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 游戏数据管理类
/// </summary>
public static class GameDataManager
{
    /// <summary>
    /// 游戏序列化数据集合
    /// </summary>
    public readonly static Dictionary<string, Dictionary<string, string>> m_SerializeDataes =
        new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// 获取数据集合
    /// </summary>
    public readonly static Dictionary<DataFile, Dictionary<string, string[]>> m_Dataes =
        new Dictionary<DataFile, Dictionary<string, string[]>>();

    public static void Init()
    {
        InitDatas();
        InitSerializeData(AppConst.GameGlobalFile);
    }

    /// <summary>
    /// 初始化json数据表
    /// 必须先调用这个方法后调用代码
    /// </summary>
    private static void InitDatas()
    {
        // GetNames and GetValues list the members in the same order, so index i pairs a name with
        // its value. The name selects the asset GameData_ followed by that name.
        var enumKeys = Enum.GetNames(typeof(DataFile));
        var enumValues = (DataFile[])Enum.GetValues(typeof(DataFile));

        for (int i = 0; i < enumKeys.Length; i++)
        {
            var asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_" + enumKeys[i]);
            var datas = JsonUtility.FromJson<GameDatas>(asset.text);
            var dic = new Dictionary<string, string[]>();

            for (int j = 0; j < datas.Datas.Length; j++)
            {
                // The first cell is the row key, and a repeated key makes Add throw.
                dic.Add(datas.Datas[j].Data[0], datas.Datas[j].Data);
            }
            m_Dataes.Add(enumValues[i], dic);
        }
    }

    /// <summary>
    /// 初始化序列化数据
    /// </summary>
    public static void InitSerializeData(string fileName)
    {
        // Loading the same file again keeps the version already in memory.
        if (m_SerializeDataes.ContainsKey(fileName))
        {
            return;
        }

        var data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(fileName));
        // When the JSON yields no object, the file starts as an empty map.
        m_SerializeDataes.Add(fileName, data == null ? new Dictionary<string, string>() : data.ToDictionary());
    }

    /// <summary>
    /// 获取序列化数据
    /// </summary>
    public static string GetSerializeData(string fileName, string key, string defaultValue = "")
    {
        Dictionary<string, string> keyValuePairs;
        string value;
        if (m_SerializeDataes.TryGetValue(fileName, out keyValuePairs) && keyValuePairs.TryGetValue(key, out value))
        {
            return value;
        }

        return defaultValue;
    }

    /// <summary>
    /// 设置序列化数据
    /// </summary>
    public static void SetSerializeData(string fileName, string key, string value)
    {
        Dictionary<string, string> keyValuePairs;
        // Writes to a file that was never initialised are dropped without any error.
        if (m_SerializeDataes.TryGetValue(fileName, out keyValuePairs))
        {
            if (keyValuePairs.ContainsKey(key))
            {
                keyValuePairs[key] = value;
            }
            else
            {
                keyValuePairs.Add(key, value);
            }
            var json = JsonUtility.ToJson(new SerializationDictionary<string, string>(keyValuePairs));
            FileManager.WriteFile(fileName, json);
        }
    }

    /// <summary>
    /// 移除数据
    /// </summary>
    public static void RemoveSerializeData(string fileName, string key)
    {
        Dictionary<string, string> keyValuePairs;
        if (m_SerializeDataes.TryGetValue(fileName, out keyValuePairs))
        {
            if (keyValuePairs.ContainsKey(key))
            {
                keyValuePairs.Remove(key);
            }
            // The file is rewritten even when the key was absent.
            var json = JsonUtility.ToJson(new SerializationDictionary<string, string>(keyValuePairs));
            FileManager.WriteFile(fileName, json);
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public static string[] GetData(DataFile fileName, string key)
    {
        Dictionary<string, string[]> keyValuePairs;
        string[] value;
        if (m_Dataes.TryGetValue(fileName, out keyValuePairs) && keyValuePairs.TryGetValue(key, out value))
        {
            return value;
        }

        // An unknown table or key gives an empty array, not null.
        return new string[0];
    }
}

/// <summary>
/// 序列化列表
/// </summary>
[Serializable]
public class SerializationList<T>
{
    /// <summary>
    /// Wraps a list as a field so JsonUtility, which does not serialise a bare list as the root
    /// object, can store it.
    /// </summary>
    [SerializeField]
    private List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    public List<T> ToList()
    {
        return target;
    }
}

/// <summary>
/// 序列化字典
/// </summary>
[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    /// <summary>
    /// JsonUtility cannot serialise a Dictionary, so the entries are copied into these parallel
    /// lists before saving and rebuilt from them after loading.
    /// </summary>
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    /// <summary>
    /// 获取字典
    /// </summary>
    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    public void OnBeforeSerialize()
    {
        // Keys and Values enumerate in matching order, so index i of both lists belongs to the
        // same entry.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs entries only up to the shorter list, so 3 keys with 2 values rebuild 2 entries. A
        // repeated key makes Add throw.
        int count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

/// <summary>
/// json数据
/// </summary>
[Serializable]
public class GameDatas
{
    /// <summary>
    /// The table JSON is an object whose Datas array holds the rows, each a Data array of strings.
    /// </summary>
    public GameData[] Datas;
}

/// <summary>
/// json数据
/// </summary>
[Serializable]
public class GameData
{
    public string[] Data;
}
