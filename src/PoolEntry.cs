using UnityEngine;

/// <summary>
/// One kind of pooled object in PoolManager.
/// </summary>
[System.Serializable]
public class PoolEntry
{
    public string identifier;
    public GameObject prefab;
    /// <summary>
    /// PreSpawnPooledObjectsInAGroup creates preSpawnAmount copies of every entry of its group.
    /// </summary>
    public string group;
    public int preSpawnAmount;
}
