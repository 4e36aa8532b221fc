/*
 * Loads weapon, ability and level records into three integer-keyed dictionaries when the first
 * instance wakes, and serves them through a static instance. Lookups by id return null when the id
 * is absent, and the count methods report how many records each table holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    private Dictionary<int, WeaponData> weaponDataDict = new Dictionary<int, WeaponData>();
    private Dictionary<int, AbilityData> abilityDataDict = new Dictionary<int, AbilityData>();
    private Dictionary<int, LevelData> levelDataDict = new Dictionary<int, LevelData>();

    void Awake()
    {
        // A later instance leaves the static reference and its own empty dictionaries untouched,
        // so only the first one is ever filled.
        if (Instance == null)
        {
            Instance = this;
            InitializeDictionaries();            
        }
    }

    public WeaponData GetWeaponDataWithId(int weaponID)
    {
        WeaponData result = null;
        weaponDataDict.TryGetValue(weaponID, out result);
        return result;
    }
    public int GetWeaponDataAmount()
    {
        return weaponDataDict.Count;
    }
    public AbilityData GetAbilityDataWithId(int abilityId)
    {
        AbilityData result = null;
        abilityDataDict.TryGetValue(abilityId, out result);
        return result;
    }
    public int GetAbilityDataAmount()
    {
        return abilityDataDict.Count;
    }
    /// <summary>
    /// Hands out the dictionary itself, so any change a caller makes shows up in every later
    /// lookup.
    /// </summary>
    public Dictionary<int, AbilityData> GetAbilityDatas()
    {
	    return abilityDataDict;
    }

    public LevelData GetLevelDataWithId(int levelId)
    {
        LevelData result = null;
        levelDataDict.TryGetValue(levelId, out result);
        return result;
    }
    public int GetLevelDataAmount()
    {
        return levelDataDict.Count;
    }
    
    private void InitializeDictionaries()
    {
        // Each table is keyed by the id field that its records carry.
        weaponDataDict = LogicUtils.FillDictionary<int, WeaponData>("Weapons", (WeaponData data) => data.WeaponID);
        abilityDataDict = LogicUtils.FillDictionary<int, AbilityData>("Abilities", (AbilityData data) => data.AbilityID);
        levelDataDict = LogicUtils.FillDictionary<int, LevelData>("Levels", (LevelData data) => data.LevelId);
    }
}
