using System;
using System.Collections.Generic;
using UnityEngine;

public static class LogicUtils
{
    /// <summary>
    /// Loads the resource list and keys each entry. A repeated key is logged and the first entry
    /// stays.
    /// </summary>
    public static Dictionary<TKey, TValue> FillDictionary<TKey, TValue>(string resource, Func<TValue, TKey> key)
    {
        Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        foreach (TValue value in XMLManager.LoadListFromResource<TValue>(resource))
        {
            TKey id = key(value);
            if (dictionary.ContainsKey(id))
            {
                Debug.LogError("Duplicate key " + id + " in " + resource);
            }
            else
            {
                dictionary.Add(id, value);
            }
        }
        return dictionary;
    }
}
