/*
 * Holds owned weapons, abilities, monsters and monster waves as entries tagged with an ID, an
 * amount and a level. Each of the four lookups scans one list and returns the first entry with a
 * matching ID, or null when none is owned; Loot uses that null to tell owned items from unowned
 * ones. ShallowCopy gives a copy whose lists and entries are independent of the original.
 */
using System.Collections.Generic;
[System.Serializable]
public class PlayerInGameInventory
{
    public PlayerInGameInventory ShallowCopy()
    {
        // MemberwiseClone alone would share the four lists, so each is replaced below by a new
        // list of cloned entries. Because OwnedAsset holds only ints, changing the copy's amounts
        // or levels leaves the original untouched.
        PlayerInGameInventory copiedItem = (PlayerInGameInventory)MemberwiseClone();

        List<OwnedAsset> copiedAssets = new List<OwnedAsset>();
       

        foreach (OwnedAsset asset in WeaponsOwned)
        {
            copiedAssets.Add(asset.ShallowCopy());
        }

        copiedItem.WeaponsOwned = copiedAssets;
        copiedAssets = new List<OwnedAsset>();

        foreach (OwnedAsset asset in AbilitiesOwned)
        {
            copiedAssets.Add(asset.ShallowCopy());
        }
        copiedItem.AbilitiesOwned = copiedAssets;


        copiedAssets = new List<OwnedAsset>();

        foreach (OwnedAsset asset in MonstersOwned)
        {
            copiedAssets.Add(asset.ShallowCopy());
        }

        copiedItem.MonstersOwned = copiedAssets;

        copiedAssets = new List<OwnedAsset>();

        foreach (OwnedAsset asset in MonsterWavesOwned)
        {
            copiedAssets.Add(asset.ShallowCopy());
        }
        copiedItem.MonsterWavesOwned = copiedAssets;


        return copiedItem;
    }

    public List<OwnedAsset> WeaponsOwned = new List<OwnedAsset>();

    public List<OwnedAsset> AbilitiesOwned = new List<OwnedAsset>();


    public List<OwnedAsset> MonstersOwned = new List<OwnedAsset>();

    public List<OwnedAsset> MonsterWavesOwned = new List<OwnedAsset>();

    public OwnedAsset GetWeaponInventoryData(int weaponID)
    {
        foreach(OwnedAsset asset in WeaponsOwned)
        {
            if(asset.AssetID == weaponID)
            {
                // Returns the stored entry itself, so changes made to it change this inventory.
                return asset;
            }
        }
        return null;
    }
    public OwnedAsset GetAbilityInventoryData(int abilityID)
    {
        foreach(OwnedAsset asset in AbilitiesOwned)
        {
            if(asset.AssetID == abilityID)
            {
                return asset;
            }
        }
        return null;
    }
    public OwnedAsset GetMonsterInventoryData(int monsterID)
    {
        foreach(OwnedAsset asset in MonstersOwned)
        {
            if(asset.AssetID == monsterID)
            {
                return asset;
            }
        }
        return null;
    }
    public OwnedAsset GetMonsterWaveInventoryData(int monsterID)
    {
        foreach(OwnedAsset asset in MonsterWavesOwned)
        {
            if(asset.AssetID == monsterID)
            {
                return asset;
            }
        }
        return null;
    }
}

[System.Serializable]
public class OwnedAsset
{
    public int AssetID;
    public int AmountOwned;
    public int Level;

    /// <summary>
    /// All fields are ints, so the clone shares nothing with its source.
    /// </summary>
    public OwnedAsset ShallowCopy()
    {
        return (OwnedAsset)MemberwiseClone();
    }
}
