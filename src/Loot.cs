/*
 * Builds weighted random loot offers for a round, with one draw per slot. Each candidate's base
 * weight comes from its LootChance for that round or from its DefaultLootWeight. For each slot in
 * the round's plan, candidates of the slot's type get bonus weight, GetRandomItemFromLootTable
 * draws one winner by cumulative weight, and the winner is removed so it cannot be drawn again.
 * CreateLootForHeroes draws from weapons and abilities. CreateLootForMonsterMaster draws from
 * unowned monsters, unowned monster waves and monster abilities.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slot plan for one round: each LootSlots entry yields at most one item, in list order.
/// </summary>
[System.Serializable]
public class RoundLootSlots
{
    public List<LootSlotWeight> LootSlots;
    public int Round;
}
/// <summary>
/// Boost for one slot: candidates of the matching type gain WeightAddition plus WeightMultiplier
/// times their base weight.
/// </summary>
[System.Serializable]
public class LootSlotWeight
{
    public LootType LootTypeToWeigh;
    public float WeightAddition;
    public float WeightMultiplier;
}

/// <summary>
/// Table row for one item that can be offered. A LootChance whose Round matches overrides
/// DefaultLootWeight; with neither, the item is not offered.
/// </summary>
[System.Serializable]
public class PossibleLoot
{
    public int itemIDToGet;
    public LootType typeofLoot = LootType.Nothing;
    public float DefaultLootWeight;
    public List<LootChance> LootChances;
}

[System.Serializable]
public class LootChance
{
    public int Round;
    public float Weight;
}

/// <summary>
/// Candidate built for each call. Its chance of winning is BaseWeightToGet plus WeightAdditions,
/// and WeightAdditions is reset for every slot.
/// </summary>
public class LootItem
{
    public int itemIDToGet;
    public LootType typeofLoot = LootType.Nothing;
    public float BaseWeightToGet;
    public float WeightAdditions;

    /// <summary>
    /// Every field is a value type, so the copy is fully independent of the source.
    /// </summary>
    public LootItem ShallowCopy()
    {
        return (LootItem)this.MemberwiseClone();
    }
}

public static class Loot
{
    /// <summary>
    /// Both loot methods read these without null checks, and RoundSlots needs at least one entry
    /// for the fallback plan.
    /// </summary>
    public static List<RoundLootSlots> RoundSlots;
    public static List<PossibleLoot> Weapons;
    public static List<PossibleLoot> Abilities;
    public static List<PossibleLoot> MonsterAbilities;
    public static List<PossibleLoot> Monsters;
    public static List<PossibleLoot> MonsterWaves;

    /// <summary>
    /// Returns at most one item per slot of the round's plan, fewer if a draw comes back null; a
    /// null inventory gives an empty list.
    /// </summary>
    internal static List<LootItem> CreateLootForHeroes(int round,PlayerInGameInventory gottenItems)
    {
        if(gottenItems == null)
        {
            Debug.LogError("Trying to get loots with null inventory!");
            return new List<LootItem>(); 
        }

        // With no entry for the round, the plan listed first is used; for example, round 7 with
        // plans only for rounds 1 to 5 uses whichever is listed first.
        RoundLootSlots usedSlots = Loot.RoundSlots[0];
        foreach(RoundLootSlots roundSlots in Loot.RoundSlots)
        {
            if(roundSlots.Round == round)
            {
                usedSlots = roundSlots;
                break;
            }
        }
        List<LootItem> possibleWeightedLoot =  new List<LootItem>(); 
        List<LootItem> possibleWeaponLoot = new List<LootItem>();

        foreach(PossibleLoot possibleWeapon in Weapons)
        {
            OwnedAsset ownItem = gottenItems.GetWeaponInventoryData(possibleWeapon.itemIDToGet);
            if(ownItem != null)
            {
                
                WeaponData weapon = DataManager.Instance.GetWeaponDataWithId(possibleWeapon.itemIDToGet);
                
            }
            LootItem lootitem = new LootItem();
            lootitem.itemIDToGet = possibleWeapon.itemIDToGet;
            lootitem.typeofLoot = LootType.Weapon;

            // The first LootChance for this round sets the base weight, even a weight of 0.
            // Otherwise a positive DefaultLootWeight is used, and a weapon with neither is left
            // out. Example: chances for rounds 2 and 4 with a default of 1.5 give base 1.5 in
            // round 3.
            bool foundRound = false;
            foreach(LootChance roundweight in possibleWeapon.LootChances)
            {
                if (roundweight.Round == round)
                {
                    foundRound = true;
                    lootitem.BaseWeightToGet = roundweight.Weight;
                    possibleWeaponLoot.Add(lootitem);
                    break;
                }
            }
            if (!foundRound)
            {
                if (possibleWeapon.DefaultLootWeight > 0)
                {
                    lootitem.BaseWeightToGet = possibleWeapon.DefaultLootWeight;
                    possibleWeaponLoot.Add(lootitem);
                }
            }
        }

        List<LootItem> possibleAbilityLoot = new List<LootItem>();

        List<LootItem> possibleMonsterAbilityLoot = new List<LootItem>();
        // Abilities get their base weight by the same round-then-default rule as weapons.
        foreach (PossibleLoot possibleAbility in Abilities)
        {
            OwnedAsset ownItem = gottenItems.GetAbilityInventoryData(possibleAbility.itemIDToGet);
            
            bool foundRound = false;
            LootItem lootitem = new LootItem();
            lootitem.itemIDToGet = possibleAbility.itemIDToGet;
            lootitem.typeofLoot = LootType.Ability;
            foreach (LootChance roundweight in possibleAbility.LootChances)
            {
                if (roundweight.Round == round)
                {
                    foundRound = true;
                    lootitem.BaseWeightToGet = roundweight.Weight;
                    possibleAbilityLoot.Add(lootitem);
                    break;
                }
            }
            if (!foundRound)
            {
                if (possibleAbility.DefaultLootWeight > 0)
                {
                    lootitem.BaseWeightToGet = possibleAbility.DefaultLootWeight;
                    possibleAbilityLoot.Add(lootitem);
                }
            }
        }





        // The combined list holds the same LootItem objects as the typed lists, so bonuses written
        // through the typed lists below are what the draw sees.
        List<LootItem> combinedList = new List<LootItem>();
        combinedList.AddRange(possibleWeaponLoot);
        combinedList.AddRange(possibleWeightedLoot);
        combinedList.AddRange(possibleAbilityLoot);
        combinedList.AddRange(possibleMonsterAbilityLoot);

        List<LootItem> weightedLootItems = new List<LootItem>();

        // Slots run in list order, and each draw sees only the candidates left by earlier draws.
        foreach(LootSlotWeight weightedSlot  in usedSlots.LootSlots )
        {
            // Clearing first means only the current slot's bonus counts, never one left over from
            // an earlier slot.
            foreach(LootItem item in combinedList)
            {
                item.WeightAdditions = 0f;
            }

            // Example: base 4, WeightAddition 2 and WeightMultiplier 0.5 give additions of 2 + 2 =
            // 4, so the item draws with weight 8. A slot of any type other than Weapon or Ability
            // boosts nothing, and its draw uses base weights alone.
            switch (weightedSlot.LootTypeToWeigh)
            {
                case LootType.Weapon:
                    foreach(LootItem potentialLoot in possibleWeaponLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    break;
                case LootType.Ability:
                    foreach (LootItem potentialLoot in possibleAbilityLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    foreach (LootItem potentialLoot in possibleMonsterAbilityLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    break;
            }

           



            // The draw weighs each remaining candidate by its base weight plus this slot's bonus.
            LootItem winningLootItem = GetRandomItemFromLootTable(combinedList);
            // A null draw ends the loop, and the remaining slots are left unfilled.
            if (winningLootItem == null)
            {
                Debug.LogError("no winner was found, most likely not enough options to choose from??");
                break;
            }

            // Taking the winner out of its typed lists keeps later slots from boosting it.
            switch (winningLootItem.typeofLoot)
            {
                case LootType.Weapon:
                    possibleWeaponLoot.Remove(winningLootItem);
                    possibleWeightedLoot.Remove(winningLootItem);
                    break;
                case LootType.Ability:
                    possibleAbilityLoot.Remove(winningLootItem);
                    possibleMonsterAbilityLoot .Remove(winningLootItem);
                    break;
            }
            weightedLootItems.Add(winningLootItem);
            // Removing the winner from the draw list means no item is offered twice in one call.
            combinedList.Remove(winningLootItem);
        }
        return weightedLootItems;
    }

    /// <summary>
    /// Uses the same slot-and-draw scheme as CreateLootForHeroes. Monsters and monster waves
    /// already in the inventory are skipped, and abilities come from MonsterAbilities with no
    /// ownership check.
    /// </summary>
    internal static List<LootItem> CreateLootForMonsterMaster(int round,PlayerInGameInventory gottenItems)
    {
        if(gottenItems == null)
        {
            Debug.LogError("Trying to get loots with null inventory!");
            return new List<LootItem>(); 
        }
        // Uses the same fallback to the plan listed first when no entry matches the round.
        RoundLootSlots usedSlots = Loot.RoundSlots[0];
        foreach(RoundLootSlots roundSlots in Loot.RoundSlots)
        {
            if(roundSlots.Round == round)
            {
                usedSlots = roundSlots;
                break;
            }
        }
        List<LootItem> possibleMonsterLoot = new List<LootItem>();

        foreach(PossibleLoot possibleMonster in Monsters)
        {
            OwnedAsset ownItem = gottenItems.GetMonsterInventoryData(possibleMonster.itemIDToGet);
            // Only monsters with no inventory entry become candidates.
            if(ownItem == null)
            {
                bool foundRound = false;
                LootItem lootitem = new LootItem();
                lootitem.itemIDToGet = possibleMonster.itemIDToGet;
                lootitem.typeofLoot = LootType.BasicMonster;
                foreach (LootChance roundweight in possibleMonster.LootChances)
                {
                    if (roundweight.Round == round)
                    {
                        foundRound = true;
                        lootitem.BaseWeightToGet = roundweight.Weight;
                        possibleMonsterLoot.Add(lootitem);
                        break;
                    }
                }
                if (!foundRound)
                {
                    if (possibleMonster.DefaultLootWeight > 0)
                    {
                        lootitem.BaseWeightToGet = possibleMonster.DefaultLootWeight;
                        possibleMonsterLoot.Add(lootitem);
                    }
                }
            }
        }

        List<LootItem> possibleMonsterWaveLoot = new List<LootItem>();

        // Monster waves follow the same rule: unowned only, the round weight first, then a
        // positive default.
        foreach (PossibleLoot possibleMonsterWave in MonsterWaves)
        {
            OwnedAsset ownItem = gottenItems.GetMonsterWaveInventoryData(possibleMonsterWave.itemIDToGet);
            if(ownItem == null)
            {
                bool foundRound = false;
                LootItem lootitem = new LootItem();
                lootitem.itemIDToGet = possibleMonsterWave.itemIDToGet;
                lootitem.typeofLoot = LootType.MonsterWave;
                foreach (LootChance roundweight in possibleMonsterWave.LootChances)
                {
                    if (roundweight.Round == round)
                    {
                        foundRound = true;
                        lootitem.BaseWeightToGet = roundweight.Weight;
                        possibleMonsterWaveLoot.Add(lootitem);
                        break;
                    }
                }
                if (!foundRound)
                {
                    if (possibleMonsterWave.DefaultLootWeight > 0)
                    {
                        lootitem.BaseWeightToGet = possibleMonsterWave.DefaultLootWeight;
                        possibleMonsterWaveLoot.Add(lootitem);
                    }
                }
            }
        }



        List<LootItem> possibleAbilityLoot = new List<LootItem>();

        List<LootItem> possibleMonsterAbilityLoot = new List<LootItem>();
        // These are typed as Ability, so an Ability slot boosts them.
        foreach (PossibleLoot possibleAbility in MonsterAbilities)
        {

            bool foundRound = false;
            LootItem lootitem = new LootItem();
            lootitem.itemIDToGet = possibleAbility.itemIDToGet;
            lootitem.typeofLoot = LootType.Ability;
            foreach (LootChance roundweight in possibleAbility.LootChances)
            {
                if (roundweight.Round == round)
                {
                    foundRound = true;
                    lootitem.BaseWeightToGet = roundweight.Weight;
                    possibleAbilityLoot.Add(lootitem);
                    break;
                }
            }
            if (!foundRound)
            {
                if (possibleAbility.DefaultLootWeight > 0)
                {
                    lootitem.BaseWeightToGet = possibleAbility.DefaultLootWeight;
                    possibleAbilityLoot.Add(lootitem);
                }
            }
        }

        List<LootItem> combinedList = new List<LootItem>();
        combinedList.AddRange(possibleMonsterLoot);
        combinedList.AddRange(possibleMonsterWaveLoot);
        combinedList.AddRange(possibleAbilityLoot);
        combinedList.AddRange(possibleMonsterAbilityLoot);

        List<LootItem> weightedLootItems = new List<LootItem>();

        // Makes one draw per slot, as in CreateLootForHeroes.
        foreach(LootSlotWeight weightedSlot  in usedSlots.LootSlots )
        {
            foreach(LootItem item in combinedList)
            {
                item.WeightAdditions = 0f;
            }

            // Three slot types carry a bonus here: BasicMonster, MonsterWave and Ability.
            switch (weightedSlot.LootTypeToWeigh)
            {
                case LootType.BasicMonster:
                    foreach(LootItem potentialLoot in possibleMonsterLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    break;
                case LootType.MonsterWave:
                    foreach (LootItem potentialLoot in possibleMonsterWaveLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    break;
                case LootType.Ability:
                    foreach (LootItem potentialLoot in possibleAbilityLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    foreach (LootItem potentialLoot in possibleMonsterAbilityLoot)
                    {
                        potentialLoot.WeightAdditions += weightedSlot.WeightAddition;
                        potentialLoot.WeightAdditions += weightedSlot.WeightMultiplier * potentialLoot.BaseWeightToGet;
                    }
                    break;
            }

            


            // As above, each remaining candidate is weighed by its base weight plus this slot's
            // bonus.
            LootItem winningLootItem = GetRandomItemFromLootTable(combinedList);
            if (winningLootItem == null)
            {
                Debug.LogError("no winner was found, most likely not enough options to choose from??");
                break;
            }

            // The winner leaves its typed list so later slots no longer boost it.
            switch (winningLootItem.typeofLoot)
            {
                case LootType.BasicMonster:
                    possibleMonsterLoot.Remove(winningLootItem);
                    break;
                case LootType.MonsterWave:
                    possibleMonsterWaveLoot.Remove(winningLootItem);
                    break;
                case LootType.Ability:
                    possibleAbilityLoot.Remove(winningLootItem);
                    possibleMonsterAbilityLoot .Remove(winningLootItem);
                    break;
            }
            weightedLootItems.Add(winningLootItem);
            combinedList.Remove(winningLootItem);
        }
        return weightedLootItems;
    }

    /// <summary>
    /// Roulette draw: each item owns a span of the total weight equal to its base weight plus
    /// additions, and the item whose span holds the random roll wins.
    /// </summary>
    private static LootItem GetRandomItemFromLootTable(List<LootItem> possibleLoot)
    {
        float totalWeight = 0f;

        foreach (LootItem item in possibleLoot)
        {
            totalWeight += item.BaseWeightToGet + item.WeightAdditions;
        }

        // An empty list, or weights summing to zero or less, gives null.
        if(totalWeight <= 0)
        {
            return null;
        }

        // The float overload of Random.Range can return its maximum as well as its minimum.
        float randomWeight = UnityEngine.Random.Range(0f, totalWeight);

        float weightSum = 0f;

        int index = 0;

        int selectedIndex  = -1;

        foreach(LootItem item in possibleLoot)
        {
            float nextWeightSum = weightSum + item.BaseWeightToGet + item.WeightAdditions;

            // Example: effective weights 2, 3 and 5 give spans [0,2), [2,5) and [5,10), so a roll
            // of 4.2 picks index 1.
            if (randomWeight >= weightSum && randomWeight < nextWeightSum)
            {
                selectedIndex = index;
                break;
            }
            index++;
            weightSum = nextWeightSum;
        }

        // A roll equal to the total falls in no half-open span and ends up here.
        if(selectedIndex < 0)
        {
            Debug.LogError("Something went wrong when trying to get a random item from loot table!");
            return null;
        }

        // Spans are laid out by scanning in list order, so the order of possibleLoot decides which
        // span each item gets.
        LootItem randomItem = possibleLoot[selectedIndex];
        // A winning entry of type Nothing counts as no item, so the callers stop filling slots.
        if(randomItem.typeofLoot == LootType.Nothing)
        {
            return null;
        }
        return randomItem;
    }
}
