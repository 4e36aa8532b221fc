using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>Start: the hero joins and the camera follows it at 20 a second, the rolled weapon and ability show as "old -> new", then level 0's bots stand at their spawn points.</summary>
    [Fact]
    public void StartButtonSpawnsTheHeroAndLevelZero()
    {
        UnityEngine.Random.InitState(1);
        GameManager.Instance.StartGame();
        Wait(0.5f);
        Assert.False(HeroUI.Instance.startScreen.activeSelf);
        Assert.Single(LobbyManager.Instance.Players);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Assert.Equal(7, Hero.weapons.Count);
        LoadingScreen loading = HeroUI.Instance.loadingScreen;
        Assert.True(loading.gameObject.activeSelf);
        Assert.Equal("Shotgun -> " + Hero.currentWeapon.weaponData.WeaponPublicName, loading.weaponText.text);
        Assert.EndsWith(" -> " + Hero.currentAbility.abilityData.AbilityClassName, loading.abilityText.text);

        Vector3 offset = PlayerCamera.Instance.CameraSettingsDictionary[CameraStyle.Default].offsetFromTarget;
        Hero.transform.position = new Vector3(3, 0, 4);
        Engine.Step(Frame);
        Assert.Equal(offset + Hero.transform.position / 5 * (20 * Frame), Camera.main.transform.position);
        Wait(0.25f);
        Assert.Equal(Hero.transform.position + offset, Camera.main.transform.position);

        for (int frame = 0; frame < 180 && GameManager.Instance.activeEnemies.Count == 0; frame++)
        {
            Engine.Step(Frame);
        }
        Assert.False(loading.gameObject.activeSelf);
        Assert.Equal(0, GameManager.Instance.currentLevel);
        Assert.Equal(new[] { "MeleeBot(Clone) (10.00, 0.00, 10.00) Claws", "RangedBot(Clone) (10.00, 0.00, -10.00) Rifle", "ChargerBot(Clone) (14.00, 0.00, 0.00) Charge" },
            GameManager.Instance.activeEnemies.Select(b => $"{b.name} {b.transform.position} {b.currentWeapon.weaponData.WeaponPublicName}"));
    }

    /// <summary>Clearing level 0 empties the bot list, multiplies the difficulty by 1.15, rolls a new weapon and ability and brings level 1's five bots, stronger.</summary>
    [Fact]
    public void ClearedLevelLeadsToTheNext()
    {
        StartRun();
        WeaponData weapon = Hero.currentWeapon.weaponData;
        AbilityData ability = Hero.currentAbility.abilityData;
        foreach (EnemyEntity bot in GameManager.Instance.activeEnemies.ToArray())
        {
            bot.TakeDamage(Mathf.Infinity);
        }
        Wait(0.1f);
        Assert.Empty(GameManager.Instance.activeEnemies);
        Assert.Equal(1, GameManager.Instance.currentLevel);
        Assert.Equal(1.15f, GameManager.Instance.difficultyMultiplier, 5);
        Assert.NotEqual(weapon, Hero.currentWeapon.weaponData);
        Assert.NotEqual(ability, Hero.currentAbility.abilityData);
        Assert.Equal(weapon.WeaponPublicName + " -> " + Hero.currentWeapon.weaponData.WeaponPublicName, HeroUI.Instance.loadingScreen.weaponText.text);

        Wait(2.1f);
        EnemyEntity[] bots = GameManager.Instance.activeEnemies.Where(b => !b.IsDead).ToArray();
        Assert.Equal(5, bots.Length);
        Assert.Equal(60 * 1.15f, bots[0].MaxHealth, 3);
        Assert.Equal(3.5f * 1.15f, bots[0].GetComponent<NavMeshAgent>().speed, 3);
    }

    /// <summary>Clearing level 3 brings all twelve of level 4's bots.</summary>
    [Fact]
    public void LevelBringsEveryBotItsDataNames()
    {
        StartRun();
        GameManager.Instance.currentLevel = 3;
        GameManager.Instance.KillAllEnemies();
        Wait(2.2f);
        Assert.Equal(4, GameManager.Instance.currentLevel);
        Assert.Equal(12, GameManager.Instance.activeEnemies.Count(b => !b.IsDead));
    }

    /// <summary>Move (0, 1) walks the hero 5 units a second toward the top of the screen; the mouse over a floor point turns it there.</summary>
    [Fact]
    public void MoveActionMovesAndTheMouseTurnsTheHero()
    {
        StartRun();
        SendAction("Move", new Vector2(0, 1));
        Wait(1);
        SendAction("Move", new Vector2(0, 0));
        Vector3 position = new Vector3(1, 0, -1).normalized * 5;
        Assert.Equal(position, Hero.transform.position);
        Aim(position + new Vector3(-3, 0, -4));
        Engine.Step(Frame);
        Assert.Equal(position, Hero.transform.position);
        Assert.Equal(new Vector3(-0.6f, 0, -0.8f), Hero.transform.forward);
    }

    /// <summary>End on the dead screen reloads the scene: start screen, empty lobby, time running; start then begins a fresh run.</summary>
    [Fact]
    public void EndReturnsToTheStartScreenAndANewRunStarts()
    {
        StartRun();
        Hero.TakeDamage(1000);
        GameManager.Instance.EndGame();
        Engine.Step(Frame);
        Assert.True(HeroUI.Instance.startScreen.activeSelf);
        Assert.False(HeroUI.Instance.deadScreen.activeSelf);
        Assert.Empty(LobbyManager.Instance.Players);
        Assert.Null(Hero);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(-1, GameManager.Instance.currentLevel);

        StartRun(2);
        Assert.Single(LobbyManager.Instance.Players);
        Assert.Equal(100, Hero.CurrentHealth);
        Assert.Equal(0, GameManager.Instance.currentLevel);
        Assert.Equal(1, GameManager.Instance.difficultyMultiplier);
        Assert.Equal(3, GameManager.Instance.activeEnemies.Count);
    }

    /// <summary>Level indexes past the last level (4) count round from level 0.</summary>
    [Fact]
    public void GetLevelCountsRoundPastTheLastLevel()
    {
        Assert.Equal(new[] { 3, 12, 3, 7 }, new[] { 0, 4, 5, 7 }.Select(i => LevelManager.GetLevel(i).EnemyCount));
        Assert.Same(LevelManager.GetLevel(1), LevelManager.GetLevel(6));
    }

    /// <summary>A reroll gives a hero with no ability yet one; seeded rerolls never repeat the current weapon or ability, and reach every weapon and ability.</summary>
    [Fact]
    public void RandomWeaponAndAbilityDoNotRepeat()
    {
        UnityEngine.Random.InitState(3);
        GameManager.Instance.StartGame();
        Engine.Step(Frame);
        Hero.SetRandomAbility();
        Assert.NotNull(Hero.currentAbility);
        Wait(2.5f);
        HashSet<WeaponData> weapons = new HashSet<WeaponData>();
        HashSet<AbilityData> abilities = new HashSet<AbilityData>();
        for (int roll = 0; roll < 60; roll++)
        {
            WeaponData weapon = Hero.currentWeapon.weaponData;
            AbilityData ability = Hero.currentAbility.abilityData;
            Hero.SetRandomWeapon();
            Hero.SetRandomAbility();
            Assert.NotEqual(weapon, Hero.currentWeapon.weaponData);
            Assert.NotEqual(ability, Hero.currentAbility.abilityData);
            weapons.Add(Hero.currentWeapon.weaponData);
            abilities.Add(Hero.currentAbility.abilityData);
        }
        Assert.Equal(7, weapons.Count);
        Assert.Equal(10, abilities.Count);
    }
}
