/*
 * Runs a lobbed projectile that stops on a hit or at full range and pulses damage in a radius for
 * a while. It may then send a new rabbit off in a random direction before returning to the pool.
 * While shockwaving, the base movement no longer runs. Timers advance by the fixed step, and
 * ShockwaveHits fires each time the interval passes until ShockwaveTime ends the phase.
 * HitDetection always reports no hit, so contact itself deals no damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class RabbitProjectile : Projectile
{
    public float ShockwaveTime = 3f;
    public float ShockwaveRange = 5f;
    public int MaxRabbitBounces = 2;
    public float ShockwaveInterval = 1.5f;
    public string ShockwavePooledString;

    internal int RabbitIteration;

    private bool shockwaving = false;
    private float timeShockWaved = 0;
    private float timeSinceLastShockwave;

    public override void InitProjectile(WeaponBase weaponShotFrom)
    {
        // Aiming at a point one unit ahead and half a unit up tilts the launch about 26.6 degrees
        // upward before the base sets velocity from the facing.
        Vector3 forwardPosition = transform.position + transform.forward + Vector3.up * 0.5f;
        transform.LookAt(forwardPosition);
        base.InitProjectile(weaponShotFrom);
    }

    public override void ProjectileMovedMaxRange()
    {
        StartShockwaving();
    }

    protected override void ProjectileFixedUpdate()
    {
        if (shockwaving)
        {
            timeShockWaved += Time.fixedDeltaTime;
            timeSinceLastShockwave += Time.fixedDeltaTime;
            if (timeShockWaved >= ShockwaveTime)
            {
                ShockwaveOver();
                timeShockWaved = 0;
            }
            else
            {
                if(timeSinceLastShockwave > ShockwaveInterval)
                {
                    timeSinceLastShockwave = 0;
                    ShockwaveHits();
                }
            }
        }
        else
        {
            Vector3 lastPosition = this.transform.position;
            base.ProjectileFixedUpdate();
            Vector3 delta = this.transform.position - lastPosition;
            // This turns the rabbit to face its movement; doubling delta keeps the same direction.
            this.transform.LookAt(this.transform.position + delta + delta);
        }
    }

    protected override int Cast(Vector3 origin, Vector3 direction, RaycastHit[] hits, float distance)
    {
        if (projectileSphereCollider != null)
        {
            // Floor colliders are left out so touching the ground does not start the shockwave.
            // Without a sphere collider, the base cast includes them.
            return Physics.SphereCastNonAlloc(origin, projectileSphereCollider.radius, direction, hits, distance, ~(1 << LayerMask.NameToLayer("Floor")));
        }
        else
        {
            return base.Cast(origin, direction, hits, distance);
        }
    }

    protected override bool HitDetection(Vector3 direction, float magnitude)
    {
        if(base.HitDetection(direction, magnitude))
        {
            StartShockwaving();
        }

        return false;
    }

    private void ShockwaveHits()
    {
        Collider[] overlaps = new Collider[40];
        // Every entity within ShockwaveRange of the last checked position is hit, with no tag or
        // owner filter.
        int hits = OverlapCast(PreviousPosition, overlaps, ShockwaveRange);
        List<BaseEntity> entities = new List<BaseEntity>();
        for (int i = 0; i < hits; i++)
        {
            Transform t = overlaps[i].transform;
            if (t != null)
            {
                BaseEntity entity = t.GetComponent<BaseEntity>();
                if (entity != null)
                {
                    entities.Add(entity);
                }
            }
        }
        hitEntities = entities;

        DealDamageToHitEntities();
    }

    private void ShockwaveOver()
    {
        // With MaxRabbitBounces at 2, the first rabbit and its first follow-up each spawn one, for
        // three rabbits in all.
        if(RabbitIteration < MaxRabbitBounces)
        {
            if (myWeapon is ProjectileWeapon pw)
            {
                Vector3 extraMove = Quaternion.AngleAxis(UnityEngine.Random.Range(-180, 180), Vector3.up) * transform.forward;
                extraMove += this.transform.position;
                GameObject go = pw.GetNewProjectile(extraMove);
                go.transform.position = this.transform.position;
                go.transform.LookAt(extraMove);
                Projectile p = go.GetComponent<Projectile>();
                if(p != null)
                {
                    if (p is RabbitProjectile rp)
                    {
                        rp.InitProjectile(myWeapon);
                        rp.RabbitIteration = RabbitIteration + 1;
                        myWeapon.PlayGunShootSound();
                    }
                }
            }
        }

        // Return to Pool
        DestroyProjectile();
    }

    private void StartShockwaving()
    {
        shockwaving = true;
        timeShockWaved = 0;
        // This starts just under the interval, so the first pulse comes about 0.1 seconds in. With
        // the defaults, pulses land near 0.1 and 1.6 seconds, and the next would fall after the
        // 3-second end, so there are two pulses.
        timeSinceLastShockwave = ShockwaveInterval - 0.1f;
        if (projectileSphereCollider != null)
        {
            projectileSphereCollider.enabled = false;
        }

        if(string.IsNullOrEmpty(ShockwavePooledString) == false)
        {
            PoolObjectSettings settings = new PoolObjectSettings();
            settings.positionToSet = this.transform.position;
            // The effect stays for the same ShockwaveTime that the pulses run.
            settings.timeBeforeReturningToPool = ShockwaveTime;
            PoolManager.Instance.GetPooledObject(ShockwavePooledString, settings);
        }
    }

    public override void ResetSettings()
    {
        base.ResetSettings();
        shockwaving = false;
        RabbitIteration = 0;
        timeSinceLastShockwave = 0;
        if (projectileSphereCollider != null)
        {
            projectileSphereCollider.enabled = true;
        }
    }
}
