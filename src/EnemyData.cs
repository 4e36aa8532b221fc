using UnityEngine;

/// <summary>
/// Designer-authored enemy setup, created from the Data/Enemy asset menu.
/// </summary>
[CreateAssetMenu(fileName = "EnemyData", menuName = "Data/Enemy", order = 4)]
public class EnemyData : ScriptableObject
{
    /// <summary>
    /// SpawnPoint colours its gizmo by this value, so it must stay at 5 values or fewer.
    /// </summary>
    public enum EnemyType
    {
        Melee,
        Ranged,
        Charger,
    }

    public EntityStats              entityStats = new EntityStats();
    public WeaponData               weaponData;
    /// <summary>
    /// The bot LevelSpawner instantiates; it needs a BotController.
    /// </summary>
    public GameObject               prefab;
}
