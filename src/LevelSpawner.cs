using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a level's bots at the scene's spawn points and reports when all of them are dead.
/// </summary>
public class LevelSpawner : MonoBehaviour
{
    public static LevelSpawner Instance;
    public static System.Action OnLevelComplete;

    /// <summary>
    /// Indexed by EnemyData.EnemyType, so it holds one entry per type in enum order.
    /// </summary>
    public List<EnemyData> enemyDatas = new List<EnemyData>();

    private bool isLevelRunning;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Walks the spawn points once, placing one bot at each free point until EnemyCount bots
    /// stand.
    /// </summary>
    public void CreateLevel(LevelData level)
    {
        int spawnedCount = 0;
        foreach (SpawnPoint spawnPoint in FindObjectsOfType<SpawnPoint>())
        {
            if (spawnedCount >= level.EnemyCount)
            {
                break;
            }

            if (spawnPoint.IsAvailable())
            {
                EnemyData data = enemyDatas[(int)spawnPoint.enemyType];
                GameObject bot = Instantiate(data.prefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
                bot.GetComponent<BotController>().Initialize(data);
                spawnedCount++;
            }
        }

        isLevelRunning = true;
    }

    private void Update()
    {
        if (!isLevelRunning)
        {
            return;
        }

        foreach (EnemyEntity enemy in GameManager.Instance.activeEnemies)
        {
            if (!enemy.IsDead)
            {
                return;
            }
        }

        isLevelRunning = false;
        if (OnLevelComplete != null) OnLevelComplete.Invoke();
    }
}
