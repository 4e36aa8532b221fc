/*
 * Tests each hero ability by starting a run, freezing the bots, giving the hero the ability
 * through Give and triggering it with a right-mouse press over a floor point. Begin returns the
 * level-0 bots in activeEnemies order, so a test can place them and read their deaths by index.
 * Dead maps them to flags in that same order. The assertions check health, positions, speed,
 * deaths and GetCooldownLerp, which reads 0 right after a use and climbs to 1 over the cooldown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class AbilityTests : GameTest
{
    /// <summary>Starts a run with the bots frozen where they stand.</summary>
    static EnemyEntity[] Begin()
    {
        StartRun();
        EnemyEntity[] bots = GameManager.Instance.activeEnemies.ToArray();
        foreach (EnemyEntity bot in bots)
        {
            // Turning off both the bot script and its NavMeshAgent keeps each bot where the test
            // puts it. Movement or attacks would otherwise disturb the range and death checks.
            bot.myBot.enabled = false;
            bot.GetComponent<NavMeshAgent>().enabled = false;
        }
        return bots;
    }

    static void UseAt(Vector3 point)
    {
        Aim(point);
        // A one-frame Mouse1 hold (1/60 s) is the press that fires the current ability at the
        // aimed point.
        Hold(KeyCode.Mouse1, Frame);
    }

    static bool[] Dead(EnemyEntity[] bots) => bots.Select(b => b.IsDead).ToArray();

    [Fact]
    public void BeerHeals()
    {
        Begin();
        Give("BeerAbility");
        Hero.CurrentHealth = 50;
        UseAt(new Vector3(0, 0, 5));
        // Starting from 50 health, Beer brings the hero to 80, so it heals 30 here.
        Assert.Equal(80f, Hero.CurrentHealth);
    }

    [Fact]
    public void EraserKillsTheNearestBotInRange()
    {
        EnemyEntity[] bots = Begin();
        // Bot 0 ends up 2 units from the aimed point (0,0,8) and bot 1 ends up 3 units from it.
        // Only bot 0, the nearer one, should die, and bot 2 stays at its spawn.
        bots[0].transform.position = new Vector3(0, 0, 10);
        bots[1].transform.position = new Vector3(3, 0, 8);
        AbilityBase eraser = Give("EraserAbility");
        UseAt(new Vector3(0, 0, 8));
        Assert.Equal(new[] { true, false, false }, Dead(bots));
        Assert.Equal(0f, eraser.GetCooldownLerp());
        // After 6 s the second use aims at (0,0,-8), where no bot stands. It kills nothing and the
        // cooldown still reads 1, so a use that hits no bot does not start the cooldown.
        Wait(6);
        UseAt(new Vector3(0, 0, -8));
        Assert.Equal(new[] { true, false, false }, Dead(bots));
        Assert.Equal(1f, eraser.GetCooldownLerp());
    }

    [Fact]
    public void InstantTransmissionMovesTheHero()
    {
        Begin();
        Give("InstantTransmissionAbility");
        UseAt(new Vector3(4, 0, 6));
        // The distance is compared to 2 decimal places, so the hero must land within about 0.005
        // of the aimed point.
        Assert.Equal(0f, Vector3.Distance(new Vector3(4, 0, 6), Hero.transform.position), 2);
    }

    [Fact]
    public void NukeKillsAllAndCostsNinetyNinePercentOfHealth()
    {
        EnemyEntity[] bots = Begin();
        Give("NukeAbility");
        Hero.CurrentHealth = 80;
        UseAt(new Vector3(0, 0, 5));
        Assert.Equal(new[] { true, true, true }, Dead(bots));
        // Taking 99 percent of 80 health leaves 0.8, which is checked to 4 decimals.
        Assert.Equal(0.8f, Hero.CurrentHealth, 4);
    }

    [Fact]
    public void NikasAndSprainedAnkleScaleSpeedAndRestoreItWhenReplaced()
    {
        Begin();
        Give("NikasAbility");
        // From a base of 5, Nikas sets the speed to 7.5 (x1.5) and Sprained Ankle sets it to 3.5
        // (x0.7). Giving Beer after each one shows that replacing the ability restores 5.
        Assert.Equal(7.5f, Hero.playerController.movementSpeed);
        Give("BeerAbility");
        Assert.Equal(5f, Hero.playerController.movementSpeed);
        Give("SprainedAnkleAbility");
        Assert.Equal(3.5f, Hero.playerController.movementSpeed);
        Give("BeerAbility");
        Assert.Equal(5f, Hero.playerController.movementSpeed);
    }

    [Fact]
    public void Covid21KillsBySeededChance()
    {
        EnemyEntity[] bots = Begin();
        // Seed 2 fixes the order of deaths: bot 1 dies between 1.5 s and 2.5 s, bot 0 dies by 3.5
        // s, bot 2 survives and the hero is never killed.
        UnityEngine.Random.InitState(2);
        Give("Covid21Ability");
        Wait(1.5f);
        Assert.Equal(new[] { false, false, false }, Dead(bots));
        Wait(1);
        Assert.Equal(new[] { false, true, false }, Dead(bots));
        Wait(1);
        Assert.Equal(new[] { true, true, false }, Dead(bots));
        Assert.False(Hero.IsDead);
    }

    [Fact]
    public void SharesStartTheCooldownAndAPassiveAbilityCannotBeUsed()
    {
        Begin();
        AbilityBase shares = Give("GMESharesAbility");
        UseAt(new Vector3(0, 0, 5));
        // Using GME Shares drops its cooldown to 0, while the passive Nothing ability stays at 1
        // after the same click.
        Assert.Equal(0f, shares.GetCooldownLerp());
        AbilityBase nothing = Give("NothingAbility");
        UseAt(new Vector3(0, 0, 5));
        Assert.Equal(1f, nothing.GetCooldownLerp());
    }

    [Fact]
    public void CooldownLerpRunsFromZeroToOneOverTheCooldown()
    {
        Begin();
        AbilityBase buster = Give("BusterAbility");
        UseAt(new Vector3(0, 0, 5));
        Assert.Equal(0f, buster.GetCooldownLerp());
        // Keeping Mouse1 held does not restart the cooldown. The lerp reads 0.5 after 2.5 s and 1
        // after another 2.5 s, so Buster's cooldown spans 5 s.
        Hold(KeyCode.Mouse1, 2.5f);
        Assert.Equal(0.5f, buster.GetCooldownLerp(), 3);
        Wait(2.5f);
        Assert.Equal(1f, buster.GetCooldownLerp());
    }
}
