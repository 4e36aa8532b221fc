/*
 * Runs a game session as a chain of levels. StartGame joins a lobby player, hooks LevelComplete
 * and LoadingScreenDone to static completion events and starts the first level after a short
 * delay. Each LevelComplete advances currentLevel, rerolls the player's loadout and shows the
 * loading screen. When that screen reports done, the level for currentLevel is built. EndGame
 * unhooks the events and reloads scene 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameObject PlayerPrefab;
    public static bool IsGameOver = false;

    public int currentLevel = -1;
    internal List<EnemyEntity> activeEnemies = new List<EnemyEntity>();
    public bool randomWeapon = true;
    public bool DontRerollSameWeaponTwice = true;
    public bool DontRerollSameAbilityTwice = true;

    /// <summary>
    /// Reset to 1 each game and multiplied by 1.15 per completed level, so it is 1.3225 after two
    /// levels.
    /// </summary>
    public float difficultyMultiplier = 1;

    private int subCount = 0;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        PoolManager.Instance.PreSpawnPooledObjectsInAGroup("Game");
    }

    public void StartGame()
    {
        LobbyManager.Instance.Join();

        difficultyMultiplier = 1;
        Destroy(GameObject.Find("DefaultLevel"));

        currentLevel = -1;
        // These static events keep their handlers until EndGame or OnDestroy removes them, so each
        // StartGame must be paired with one of those.
        LevelSpawner.OnLevelComplete += LevelComplete;
        subCount++;
        LoadingScreen.OnComplete += LoadingScreenDone;

        // This is called by name after 0.1 s, so renaming LevelComplete breaks it without a
        // compile error; this call starts level 0.
        Invoke("LevelComplete", 0.1f);

        HeroUI.Instance.startScreen.SetActive(false);
    }

    public void LevelComplete()
    {
        if (currentLevel >= 0)
        {
            activeEnemies = new List<EnemyEntity>();
            Debug.Log("LEVEL " + currentLevel + "COMPLETE");
        }
        // The first call follows no finished level, so it gives an ability id from 0 to count-1
        // instead of raising difficulty; that ability is read below as the previous one.
        if (currentLevel == -1)
        {
            activeEnemies = new List<EnemyEntity>();
            ReferenceManager.Instance.playerEntity.ChangeCurrentAbility(DataManager.Instance.GetAbilityDataWithId(UnityEngine.Random.Range(0, DataManager.Instance.GetAbilityDataAmount())));
        }
        else
        {
            difficultyMultiplier *= 1.15f;
        }

        currentLevel++;

        #region weaponminigame
        // The old loadout is read before the reroll so the loading screen can show the change.
        WeaponData currentPlayerWeaponData = ReferenceManager.Instance.playerEntity.currentWeapon.weaponData;
        AbilityData currentAbilityData = ReferenceManager.Instance.playerEntity.currentAbility.abilityData;
        if (randomWeapon)
        {
            ReferenceManager.Instance.playerEntity.SetRandomWeapon();
        }
        ReferenceManager.Instance.playerEntity.SetRandomAbility();

        WeaponData newWeaponData = ReferenceManager.Instance.playerEntity.currentWeapon.weaponData;
        AbilityData newAbilityData = ReferenceManager.Instance.playerEntity.currentAbility.abilityData;

        HeroUI.Instance.loadingScreen.gameObject.SetActive(true);
        HeroUI.Instance.loadingScreen.Show(currentPlayerWeaponData, newWeaponData, currentAbilityData, newAbilityData);

        HeroUI.Instance.SetWeaponIcon(newWeaponData.WeaponSprite);
        HeroUI.Instance.SetAbilityIcon(newAbilityData.AbilitySprite);
        #endregion
    }

    void LoadingScreenDone()
    {
        LevelSpawner.Instance.CreateLevel(LevelManager.GetLevel(currentLevel));
        HeroUI.Instance.loadingScreen.Hide();
    }

    public void EndGame()
    {
        IsGameOver = true;
        activeEnemies = new List<EnemyEntity>();
        activeEnemies.Clear();
        Time.timeScale = 1;
        LevelSpawner.OnLevelComplete -= LevelComplete;
        LoadingScreen.OnComplete -= LoadingScreenDone;
        subCount--;
        SceneManager.LoadScene(0);
        LobbyManager.Instance.Leave();
    }

    /// <summary>
    /// This unhooks the handlers in case the object is destroyed without EndGame, since the static
    /// events would otherwise still call it.
    /// </summary>
    private void OnDestroy()
    {
        LevelSpawner.OnLevelComplete -= LevelComplete;
        LoadingScreen.OnComplete -= LoadingScreenDone;
        subCount--;
    }

    [ContextMenu("Kill All Enemies")]
    public void KillAllEnemies()
    {
        foreach (var enemy in activeEnemies)
        {
            enemy.TakeDamage(Mathf.Infinity);
        }
    }
}
