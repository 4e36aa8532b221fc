using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests : GameTest
{
    /// <summary>On level 1 (x1.15) each bot kind, alone, closes in and hurts the hero by its weapon's damage x1.15.</summary>
    [Fact]
    public void BotsChaseTheHeroAndHurtItScaledByDifficulty()
    {
        StartRun();
        foreach (EnemyEntity bot in GameManager.Instance.activeEnemies.ToArray())
        {
            bot.TakeDamage(Mathf.Infinity);
        }
        Wait(2.5f);
        EnemyEntity[] bots = GameManager.Instance.activeEnemies.Where(b => !b.IsDead).ToArray();
        foreach (EnemyEntity bot in bots)
        {
            bot.gameObject.SetActive(false);
        }
        Assert.Equal(8 * 1.15f, Hurt(bots[1], 10), 3);
        bots[1].TakeDamage(Mathf.Infinity);
        Assert.Equal(25 * 1.15f, Hurt(bots[2], 1), 3);
        Wait(0.5f);
        Assert.InRange(bots[2].transform.position.magnitude, 0, 0.5f);
        bots[2].TakeDamage(Mathf.Infinity);
        Assert.Equal(10 * 1.15f, Hurt(bots[0], 1.8f), 3);
    }

    /// <summary>A killed bot ragdolls away from the hero and leaves activeEnemies after ragdollAliveTime; the hero's death shows the dead screen and stops time.</summary>
    [Fact]
    public void DeathsRagdollTheBotAndStopTheGameForTheHero()
    {
        StartRun();
        EnemyEntity[] bots = GameManager.Instance.activeEnemies.ToArray();
        bots[1].gameObject.SetActive(false);
        bots[2].gameObject.SetActive(false);
        bots[0].TakeDamage(Mathf.Infinity);
        Rigidbody bone = bots[0].GetComponentInChildren<Rigidbody>();
        Vector3 away = bots[0].transform.position.normalized;
        Wait(0.5f);
        Assert.False(bone.isKinematic);
        Assert.False(bots[0].entityAnimator._animator.enabled);
        Assert.Equal(away * 15, bone.velocity);
        Assert.True(Vector3.Dot(bone.transform.position - bots[0].transform.position, away) > 6);
        Wait(ReferenceManager.Instance.ragdollAliveTime - 0.6f);
        Assert.Contains(bots[0], GameManager.Instance.activeEnemies);
        Wait(0.2f);
        Assert.DoesNotContain(bots[0], GameManager.Instance.activeEnemies);
        Assert.Null(bots[0].GetComponent<BotController>());

        bots[1].gameObject.SetActive(true);
        Hero.TakeDamage(1000);
        float time = Time.time;
        Vector3 botPosition = bots[1].transform.position;
        Wait(1);
        Assert.True(HeroUI.Instance.deadScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.Equal(botPosition, bots[1].transform.position);
    }

    /// <summary>Activates the bot and steps until it hits the hero from within reach; returns the damage.</summary>
    static float Hurt(EnemyEntity bot, float reach)
    {
        bot.gameObject.SetActive(true);
        float health = Hero.CurrentHealth;
        for (int frame = 0; frame < 600 && Hero.CurrentHealth == health; frame++)
        {
            Engine.Step(Frame);
        }
        Assert.InRange(bot.transform.position.magnitude, 0, reach);
        return health - Hero.CurrentHealth;
    }
}
