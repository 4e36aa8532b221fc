using UnityEngine;

/// <summary>
/// Applied by PoolManager.GetPooledObject before the object is activated.
/// </summary>
public class PoolObjectSettings
{
    /// <summary>
    /// A local position under parentToSet when setLocalPositionAndRotation is set, else a world
    /// position.
    /// </summary>
    public Vector3 positionToSet;
    public GameObject parentToSet;
    public bool setLocalPositionAndRotation;
    /// <summary>
    /// Zero or less keeps the object out until something returns it.
    /// </summary>
    public float timeBeforeReturningToPool;
}
