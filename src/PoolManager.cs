/*
 * Keeps reusable copies of prefabs keyed by each PoolEntry's identifier. GetPooledObject finds the
 * entry, takes the first inactive copy with that identifier or instantiates a new one under the
 * pool, and applies parent and position from the settings. It then calls ResetSettings on each
 * IPooledResettable component, activates the copy and may start a coroutine that returns it.
 * ReturnObjectToPoolOrDestroyIt hides and reparents copies the pool made and destroys anything
 * else, and PreSpawnPooledObjectsInAGroup fills a group ahead of time. The static return method
 * goes through Instance, so a PoolManager must have woken first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs by identifier. Free copies are kept inactive under this object.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;

    public List<PoolEntry> poolEntries = new List<PoolEntry>();

    /// <summary>
    /// Every copy this pool made, in use or not, with its identifier.
    /// </summary>
    private Dictionary<GameObject, string> pooledObjects = new Dictionary<GameObject, string>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Takes a free copy, or makes a new one, applies the settings, resets it and activates it.
    /// An unknown identifier gives null.
    /// </summary>
    public GameObject GetPooledObject(string identifier, PoolObjectSettings settings = null)
    {
        // Linear search; if two entries share an identifier, the first one wins.
        PoolEntry entry = poolEntries.Find(poolEntry => poolEntry.identifier == identifier);
        if (entry == null)
        {
            Debug.LogError("No pooled object with identifier " + identifier);
            return null;
        }

        GameObject pooledObject = null;
        // A copy is free when it is inactive; destroyed copies compare equal to null, are skipped,
        // and stay in the dictionary.
        foreach (KeyValuePair<GameObject, string> pair in pooledObjects)
        {
            if (pair.Value == identifier && pair.Key != null && !pair.Key.activeSelf)
            {
                pooledObject = pair.Key;
                break;
            }
        }
        if (pooledObject == null)
        {
            pooledObject = CreatePooledObject(entry);
        }

        if (settings != null)
        {
            if (settings.parentToSet != null)
            {
                // SetParent keeps the world position here, and the position set just after
                // overrides it.
                pooledObject.transform.SetParent(settings.parentToSet.transform);
            }
            if (settings.setLocalPositionAndRotation)
            {
                pooledObject.transform.localPosition = settings.positionToSet;
                // Only the local branch resets rotation; a world-position copy keeps whatever
                // rotation it had when it was returned.
                pooledObject.transform.localRotation = Quaternion.identity;
            }
            else
            {
                pooledObject.transform.position = settings.positionToSet;
            }
        }

        // Resets run before SetActive, so OnEnable code sees the reset values.
        foreach (IPooledResettable resettable in pooledObject.GetComponents<IPooledResettable>())
        {
            resettable.ResetSettings();
        }
        pooledObject.SetActive(true);

        if (settings != null && settings.timeBeforeReturningToPool > 0)
        {
            // WaitForSeconds counts scaled game time, and the coroutine runs on the pool rather
            // than on the returned object.
            StartCoroutine(ReturnToPoolAfter(pooledObject, settings.timeBeforeReturningToPool));
        }

        return pooledObject;
    }

    /// <summary>
    /// A pooled object goes back inactive under the pool; anything else is destroyed.
    /// </summary>
    public static void ReturnObjectToPoolOrDestroyIt(GameObject objectToReturn)
    {
        if (objectToReturn == null)
        {
            return;
        }

        if (Instance.pooledObjects.ContainsKey(objectToReturn))
        {
            objectToReturn.SetActive(false);
            // Putting the copy back under the pool leaves it where GetPooledObject looks for free
            // copies.
            objectToReturn.transform.SetParent(Instance.transform);
        }
        else
        {
            Destroy(objectToReturn);
        }
    }

    public void PreSpawnPooledObjectsInAGroup(string group)
    {
        foreach (PoolEntry entry in poolEntries)
        {
            if (entry.group == group)
            {
                for (int i = 0; i < entry.preSpawnAmount; i++)
                {
                    CreatePooledObject(entry);
                }
            }
        }
    }

    private GameObject CreatePooledObject(PoolEntry entry)
    {
        // New copies are made under the pool and hidden at once, so pre-spawned ones count as
        // free.
        GameObject pooledObject = Instantiate(entry.prefab, transform);
        pooledObject.SetActive(false);
        pooledObjects.Add(pooledObject, entry.identifier);
        return pooledObject;
    }

    private IEnumerator ReturnToPoolAfter(GameObject pooledObject, float time)
    {
        yield return new WaitForSeconds(time);
        ReturnObjectToPoolOrDestroyIt(pooledObject);
    }
}
