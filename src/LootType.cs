/// <summary>
/// Kinds of loot; Nothing is first, so it is the default value 0.
/// </summary>
public enum LootType
{
    Nothing,
    Weapon,
    Ability,
    BasicMonster,
    MonsterWave,
}
