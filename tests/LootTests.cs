/*
 * Checks LootManager's per-round draws and the Loot tables. A hero draw gives only weapons and
 * abilities, a monster draw skips monsters already owned, and no draw repeats a (type, id) pair. A
 * draw stops when a slot's pool runs dry or the inventory is null.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class LootTests : GameTest
{
    static PossibleLoot Item(int id) => new PossibleLoot
    {
        itemIDToGet = id,
        DefaultLootWeight = 9,
        LootChances = new List<LootChance> { new LootChance { Round = 1, Weight = 0 } }
    };

    static LootSlotWeight Slot(LootType type) => new LootSlotWeight { LootTypeToWeigh = type, WeightAddition = 1 };

    /// <summary>
    /// Distinct counts unique (type, id) pairs, so it equals the list length only when nothing
    /// repeats.
    /// </summary>
    static int Distinct(List<LootItem> loot) => loot.Select(i => (i.typeofLoot, i.itemIDToGet)).Distinct().Count();

    [Fact]
    public void RoundDrawsGiveOneItemPerSlotWithoutRepeatsOrOwnedMonsters()
    {
        UnityEngine.Random.InitState(1);
        // With seed 1, the round-0 hero draw yields two distinct items, each a weapon or an
        // ability.
        List<LootItem> hero = LootManager.Instance.GetHeroLootForTheRound(0);
        Assert.Equal(2, Distinct(hero));
        Assert.All(hero, i => Assert.Contains(i.typeofLoot, new[] { LootType.Weapon, LootType.Ability }));

        for (int id = 0; id < 3; id++)
        {
            // Monster ids 0 to 2 are marked owned, and the monster draw must then contain no
            // BasicMonster entry.
            LootManager.Instance.LocalPlayerInventory.MonstersOwned.Add(new OwnedAsset { AssetID = id });
        }
        List<LootItem> monster = LootManager.Instance.GetMonsterLootForTheRound(0);
        Assert.Equal(3, Distinct(monster));
        Assert.DoesNotContain(monster, i => i.typeofLoot == LootType.BasicMonster);
    }

    [Fact]
    public void SlotWeightsPickTheirTypeAndAnEmptyPoolOrNullInventoryEndsTheDraw()
    {
        UnityEngine.Random.InitState(3);
        Loot.Weapons = new List<PossibleLoot> { Item(0), Item(1) };
        Loot.Abilities = new List<PossibleLoot> { Item(5) };
        // Round 1 has four slots but only three items exist (two weapons, one ability). The first
        // three slots take each item once. The fourth, a weapon slot, finds its pool empty, ends
        // the draw and prints "no winner was found".
        Loot.RoundSlots = new List<RoundLootSlots>
        {
            new RoundLootSlots { Round = 1, LootSlots = new List<LootSlotWeight> { Slot(LootType.Weapon), Slot(LootType.Ability), Slot(LootType.Weapon), Slot(LootType.Weapon) } }
        };
        List<LootItem> loot = null;
        string output = Output(() => loot = Loot.CreateLootForHeroes(1, new PlayerInGameInventory()));
        Assert.Equal(new[] { LootType.Weapon, LootType.Ability, LootType.Weapon }, loot.Select(i => i.typeofLoot));
        Assert.Equal(new[] { 0, 1, 5 }, loot.Select(i => i.itemIDToGet).OrderBy(i => i));
        Assert.Contains("Error: no winner was found", output);

        output = Output(() =>
        {
            Assert.Empty(Loot.CreateLootForHeroes(1, null));
            Assert.Empty(Loot.CreateLootForMonsterMaster(1, null));
        });
        // Each of the two null-inventory calls returns an empty list and prints the error once.
        // Splitting on the message gives one more piece than it has occurrences, hence Length - 1
        // == 2.
        Assert.Equal(2, output.Split("Error: Trying to get loots with null inventory!").Length - 1);
    }
}
