using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    /// <summary>The "Kill All Enemies" menu item kills level 0's bots; a "Hit" shake pushes the following camera in and out at FOV 55 and 65 while it follows back at 20 a second, then settles.</summary>
    [Fact]
    public void KillAllEnemiesMenuAndScreenShake()
    {
        StartRun();
        MethodInfo menu = typeof(GameManager).GetMethods().Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == "Kill All Enemies");
        menu.Invoke(GameManager.Instance, null);
        Assert.Equal(3, GameManager.Instance.activeEnemies.Count(b => b.IsDead));

        PlayerCamera camera = PlayerCamera.Instance;
        Vector3 rest = camera.transform.position;
        Vector3 forward = camera.transform.forward;
        camera.StartScreenShake("Hit");
        Engine.Step(Frame);
        Assert.Equal(rest + forward * 0.5f, camera.transform.position);
        Assert.Equal(55, camera.cameraBehaviour.fieldOfView);
        Engine.Step(Frame);
        Assert.Equal(rest - forward * (20 * Frame), camera.transform.position);
        Assert.Equal(65, camera.cameraBehaviour.fieldOfView);
        Engine.Step(Frame);
        Assert.Equal(rest, camera.transform.position);
        Assert.Equal(60, camera.cameraBehaviour.fieldOfView);
    }

    /// <summary>csAnimationSpin plays its Animation, csParticleMove backs off 0.1 a frame, TurnOnAtStart turns its trail on, csDestroyEffect goes on X.</summary>
    [Fact]
    public void EffectScriptsAnimateMoveTurnOnAndDestroy()
    {
        PoolManager pool = PoolManager.Instance;
        GameObject explosion = pool.GetPooledObject("Explosion");
        GameObject shockwave = pool.GetPooledObject("Shockwave", new PoolObjectSettings { positionToSet = new Vector3(1, 0, 1) });
        GameObject slash = pool.GetPooledObject("MeleeSlash");
        Assert.False(slash.transform.GetChild(0).gameObject.activeSelf);
        Wait(10 * Frame);
        Assert.True(explosion.GetComponent<Animation>().isPlaying);
        Assert.Equal(new Vector3(1, 0, 0), shockwave.transform.position);
        Assert.True(slash.transform.GetChild(0).gameObject.activeSelf);
        Engine.SetKey(KeyCode.X, true);
        Engine.Step(Frame);
        Assert.True(explosion == null);
    }

    /// <summary>A returned copy comes out again reset (ResetSettings); a timed copy goes back after its time; an unknown identifier gives null and an error.</summary>
    [Fact]
    public void PoolReusesResetCopiesAndReturnsTimedOnes()
    {
        PoolManager pool = PoolManager.Instance;
        GameObject rabbit = pool.GetPooledObject("Rabbit");
        Collider collider = rabbit.GetComponent<RabbitProjectile>().projectileSphereCollider;
        collider.enabled = false;
        PoolManager.ReturnObjectToPoolOrDestroyIt(rabbit);
        Assert.False(rabbit.activeSelf);
        Assert.Same(rabbit, pool.GetPooledObject("Rabbit"));
        Assert.True(collider.enabled);

        GameObject wave = pool.GetPooledObject("Shockwave", new PoolObjectSettings { timeBeforeReturningToPool = 0.5f });
        Wait(0.45f);
        Assert.True(wave.activeSelf);
        Wait(0.1f);
        Assert.False(wave.activeSelf);
        Assert.Same(pool.transform, wave.transform.parent);

        Assert.Contains("Error: No pooled object with identifier Nothing", Output(() => Assert.Null(pool.GetPooledObject("Nothing"))));
    }
}
