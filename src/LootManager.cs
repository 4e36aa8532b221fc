/*
 * Holds loot tables set in the inspector and passes them to the static Loot class on the first
 * Awake. It builds each round's loot for heroes or for the monster master from the local player's
 * inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootManager : MonoBehaviour
{
    public static LootManager Instance;
    public List<RoundLootSlots> HeroRoundSlots;
    public List<RoundLootSlots> MonsterRoundSlots;
    internal PlayerInGameInventory LocalPlayerInventory = new PlayerInGameInventory();
    public List<PossibleLoot> Weapons;
    public List<PossibleLoot> HeroAbilities;
    public List<PossibleLoot> MonsterAbilities;
    public List<PossibleLoot> Monsters;
    public List<PossibleLoot> MonsterWaves;

    private void Awake()
    {
        // Only the first instance copies its lists into Loot.
        if (Instance == null)
        {
            Instance = this;
            Loot.Weapons = Weapons;
            Loot.Abilities = HeroAbilities;
            Loot.MonsterAbilities = MonsterAbilities;
            Loot.Monsters = Monsters;
            Loot.MonsterWaves = MonsterWaves;
        }
    }

    public List<LootItem> GetHeroLootForTheRound(int round)
    {
        // Loot.RoundSlots is shared static state, so each getter sets the slot table it needs just
        // before generating loot.
        Loot.RoundSlots = HeroRoundSlots;
        return Loot.CreateLootForHeroes(round, LocalPlayerInventory);
    }

    public List<LootItem> GetMonsterLootForTheRound(int round)
    {
        Loot.RoundSlots = MonsterRoundSlots;
        return Loot.CreateLootForMonsterMaster(round, LocalPlayerInventory);
    }

}
