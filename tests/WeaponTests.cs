/*
 * Xunit tests that check weapon behaviour by how much health the bots lose. Place prepares every
 * run so that Damage can read each bot's loss as MaxHealth minus CurrentHealth. Each test then
 * equips a weapon by name, holds the fire key or waits, and compares the damage array, clip count,
 * projectile state or captured sound output with fixed numbers. The expected damage arrays have
 * three entries, so the tests depend on a run producing three bots.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class WeaponTests : GameTest
{
    /// <summary>Starts a run, freezes the bots, stands the first ones at the points and the rest far off; the hero aims along +z.</summary>
    static EnemyEntity[] Place(params Vector3[] points)
    {
        StartRun();
        EnemyEntity[] bots = GameManager.Instance.activeEnemies.ToArray();
        for (int i = 0; i < bots.Length; i++)
        {
            // Both the bot logic and the NavMeshAgent are switched off, because an enabled agent
            // would keep steering the transform away from the position set next.
            bots[i].myBot.enabled = false;
            bots[i].GetComponent<NavMeshAgent>().enabled = false;
            // Spare bots are sent to x = 30 and spaced 10 apart along -z, well off the +z firing
            // line. For example, i = 2 goes to (30, 0, -20).
            bots[i].transform.position = i < points.Length ? points[i] : new Vector3(30, 0, -10 * i);
            // Both values are set to 200 so each bot starts at zero damage and can survive several
            // hits.
            bots[i].MaxHealth = bots[i].CurrentHealth = 200;
        }
        Aim(new Vector3(0, 0, 20));
        Wait(Frame);
        return bots;
    }

    /// <summary>
    /// Reads the health each bot has lost. For example, 200 - 180 gives 20.
    /// </summary>
    static float[] Damage(EnemyEntity[] bots) => bots.Select(b => b.MaxHealth - b.CurrentHealth).ToArray();

    [Fact]
    public void PistolBulletHurtsTheBotItHits()
    {
        EnemyEntity[] bots = Place(new Vector3(0, 0, 5));
        Equip("Pistol");
        Hold(KeyCode.Mouse0, 0.2f);
        Wait(0.3f);
        Assert.Equal(new[] { 20f, 0, 0 }, Damage(bots));
    }

    [Fact]
    public void TriGunFiresThreeShots()
    {
        // The bot stands only 1.3 away, so all three shots land and together cost it 45.
        EnemyEntity[] bots = Place(new Vector3(0, 0, 1.3f));
        Equip("TriGun");
        Hold(KeyCode.Mouse0, 0.2f);
        Wait(0.3f);
        Assert.Equal(new[] { 45f, 0, 0 }, Damage(bots));
    }

    [Fact]
    public void RocketSplashesABotNearTheHitOne()
    {
        // The second bot stands 2 to the side of the one that is hit, and the assert expects both
        // to lose the same 60.
        EnemyEntity[] bots = Place(new Vector3(0, 0, 5), new Vector3(2, 0, 5));
        Equip("Rocket Launcher");
        Hold(KeyCode.Mouse0, 0.2f);
        Wait(0.5f);
        Assert.Equal(new[] { 60f, 60, 0 }, Damage(bots));
    }

    [Fact]
    public void RabbitShockwavesHurtThenAFollowUpRabbitComes()
    {
        EnemyEntity[] bots = Place(new Vector3(0, 0, 5));
        Equip("Rabbit Gun");
        // The sound log written during this block is captured, so the shot sounds can be counted
        // afterwards.
        string output = Output(() =>
        {
            Hold(KeyCode.Mouse0, Frame);
            Wait(1);
            Assert.Equal(new[] { 10f, 0, 0 }, Damage(bots));
            Wait(2);
            Assert.Equal(new[] { 20f, 0, 0 }, Damage(bots));
            Wait(1);
        });
        Assert.Equal(new[] { 30f, 0, 0 }, Damage(bots));
        Assert.Equal(1, Object.FindObjectsOfType<RabbitProjectile>().Single().RabbitIteration);
        // Splitting on the marker gives one more piece than there are matches, so two shots give
        // three pieces.
        Assert.Equal(2, output.Split("Sound: RabbitShot").Length - 1);
    }

    [Fact]
    public void ChickenRunsExplodesThenAFollowUpChickenComes()
    {
        EnemyEntity[] bots = Place(new Vector3(0, 0, 5));
        Equip("Chicken Gun");
        string output = Output(() =>
        {
            Hold(KeyCode.Mouse0, Frame);
            Wait(0.5f);
            ChickenProjectile chicken = Object.FindObjectsOfType<ChickenProjectile>().Single();
            // After half a second the chicken is still short of the bot at z = 5, and the next
            // assert shows it has done no damage yet.
            Assert.InRange(chicken.transform.position.z, 3.5f, 4f);
            Wait(0.5f);
            Assert.Equal(new[] { 0f, 0, 0 }, Damage(bots));
            Wait(1.3f);
        });
        Assert.Equal(new[] { 35f, 0, 0 }, Damage(bots));
        Assert.Equal(1, Object.FindObjectsOfType<ChickenProjectile>().Single().ChickenIteration);
        Assert.Equal(2, output.Split("Sound: ChickenShot").Length - 1);
    }

    [Fact]
    public void SwordHitsOncePerSwing()
    {
        EnemyEntity[] bots = Place(new Vector3(0, 0, 2));
        Equip("Sword");
        Hold(KeyCode.Mouse0, 0.5f);
        Wait(0.5f);
        Assert.Equal(new[] { 40f, 0, 0 }, Damage(bots));
    }

    [Fact]
    public void ShotgunPelletsSumIntoOneHit()
    {
        EnemyEntity[] bots = Place(new Vector3(0, 0, 2));
        Equip("Shotgun");
        Hold(KeyCode.Mouse0, Frame);
        // There is no Wait here, so all pellet damage must already be applied within the single
        // frame.
        Assert.Equal(new[] { 64f, 0, 0 }, Damage(bots));
    }

    [Fact]
    public void FireRateClipAndReloadHold()
    {
        // With no points given, every bot is sent off the line of fire.
        Place();
        WeaponBase pistol = Equip("Pistol");
        Hold(KeyCode.Mouse0, 0.9f);
        // After 0.9 s, 4 of the 12 rounds are spent. A 12-round clip follows from the assert at
        // the end.
        Assert.Equal(8f, pistol._bulletsInClip);
        string output = Output(() => Hold(KeyCode.Mouse0, 2.1f));
        Assert.Equal(0f, pistol._bulletsInClip);
        Assert.Contains("Sound: PistolReload at", output);
        Wait(1.1f);
        // The reload is still running 1.1 s after the trigger is released and has finished 0.2 s
        // later.
        Assert.Equal(0f, pistol._bulletsInClip);
        Wait(0.2f);
        Assert.Equal(12f, pistol._bulletsInClip);
    }

    /// <summary>A pistol put away mid-reload and taken out again reloads on its next trigger pull and fires.</summary>
    [Fact]
    public void WeaponSwappedOutMidReloadReloadsWhenBack()
    {
        Place();
        WeaponBase pistol = Equip("Pistol");
        Hold(KeyCode.Mouse0, 3);
        Equip("Shotgun");
        Wait(1.5f);
        Equip("Pistol");
        Hold(KeyCode.Mouse0, 1.3f);
        // The pistol reloads to 12 when it is taken out again and then fires once.
        Assert.Equal(11f, pistol._bulletsInClip);
    }

    [Fact]
    public void CalculateDamageScalesBotsByDifficultyAndHeadShotsByHalf()
    {
        EnemyEntity[] bots = Place();
        GameManager.Instance.difficultyMultiplier = 1.2f;
        // claws is the first bot's own weapon, so it goes through the difficulty scaling.
        WeaponBase pistol = Equip("Pistol"), claws = bots[0].currentWeapon;
        Assert.Equal(20f, pistol.CalculateDamage(false));
        // A head shot is 1.5 times the body damage. For example, 20 becomes 30, and the claws' 12
        // becomes 18.
        Assert.Equal(30f, pistol.CalculateDamage(true));
        // At a multiplier of 1.2 the claws deal 12. The 4-digit precision allows for float
        // rounding in the multiplication.
        Assert.Equal(12f, claws.CalculateDamage(false), 4);
        Assert.Equal(18f, claws.CalculateDamage(true), 4);
    }

    [Fact]
    public void ProjectileReturnsToPoolAfterItsRangeAndGravityPullsItDown()
    {
        Place();
        Equip("Pistol");
        Hold(KeyCode.Mouse0, Frame);
        Projectile bullet = Object.FindObjectsOfType<Projectile>().Single();
        Vector3 start = bullet.transform.position;
        Wait(0.6f);
        Assert.True(bullet.gameObject.activeSelf);
        Wait(0.15f);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(PoolManager.Instance.transform, bullet.transform.parent);
        // The bullet is pooled once it has travelled 20 to 20.6 units, and between 0.6 s and 0.75
        // s after firing.
        Assert.InRange(Vector3.Distance(start, bullet.transform.position), 20f, 20.6f);

        Equip("Rabbit Gun");
        Hold(KeyCode.Mouse0, Frame);
        Transform rabbit = Object.FindObjectsOfType<RabbitProjectile>().Single().transform;
        // With three equally spaced samples, the second difference cancels the starting height and
        // speed and leaves only the acceleration term.
        float[] heights = new float[3];
        for (int i = 0; i < 3; i++)
        {
            Wait(Frame);
            heights[i] = rabbit.position.y;
        }
        // Each step the vertical speed drops by ProjectileGravity (10) times the frame time.
        Assert.Equal(-10 * Frame * Frame, heights[2] - 2 * heights[1] + heights[0], 4);
    }
}
