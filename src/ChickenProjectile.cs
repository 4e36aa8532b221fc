/*
 * Runs a projectile that walks a random part of the weapon's range, stops on its first hit or at
 * that distance, waits, then blows up in an area and may launch a follow-up chicken from the same
 * weapon. Each life goes through three phases in order. First it moves through the base update.
 * Then waitingToExplode counts up to ExplosionTime. Then waitingAfterExplosion counts 0.1 seconds
 * before the chicken goes back to the pool. ResetSettings clears the flags so a pooled chicken
 * starts in the moving phase again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenProjectile : Projectile
{
    public Animator ChickenAnimator;
    public string ExplosionPooledString;
    public float ExplosionTime = 1.5f;
    public float ExplosionRange = 5;
    /// <summary>
    /// This counts generations after the fired chicken. With 2, iteration 0 spawns iteration 1,
    /// which spawns iteration 2, which spawns none, so there are three blasts in all.
    /// </summary>
    public int MaxChickenIterations = 2;
    internal int ChickenIteration;
    public float minChickenMoveMultiplier = 0.35f;
    private float rangeToMove = 1;

    private bool waitingToExplode;
    private bool waitingAfterExplosion;
    private float explosionWaitTime;

    protected override float WeaponRange()
    {
        return rangeToMove;
    }

    public override void InitProjectile(WeaponBase weaponShotFrom)
    {
        base.InitProjectile(weaponShotFrom);
        // This is picked once per launch. With a range of 20 and the 0.35 multiplier, the chicken
        // stops somewhere between 7 and 20 units from its start.
        rangeToMove = UnityEngine.Random.Range(weaponData.range * minChickenMoveMultiplier, weaponData.range);
        if(ChickenAnimator != null)
        {
            ChickenAnimator.SetBool("Run", true);
        }
    }

    public override void ProjectileMovedMaxRange()
    {
        RigToExplode();
    }

    protected override void ProjectileFixedUpdate()
    {
        if (waitingAfterExplosion)
        {
            explosionWaitTime += Time.fixedDeltaTime;
            if(explosionWaitTime >= 0.1f)
            {
                DestroyProjectile();
            }
        }
        else if (waitingToExplode)
        {
            explosionWaitTime += Time.fixedDeltaTime;
            if(explosionWaitTime >= ExplosionTime)
            {
                ChickenExplosion();
                waitingAfterExplosion = true;
                explosionWaitTime = 0;
            }
        }
        else
        {
            base.ProjectileFixedUpdate();
        }
    }

    protected override bool HitDetection(Vector3 direction, float magnitude)
    {
        if (base.HitDetection(direction, magnitude))
        {
            RigToExplode();
        }

        // Returning false keeps the base update from dealing contact damage or destroying the
        // chicken, so damage comes only from the blast.
        return false;
    }

    private void ChickenExplosion()
    {
        Collider[] overlaps = new Collider[40];
        // The blast is centred on the last checked position, not the current transform, and reads
        // up to 40 colliders.
        int hits = OverlapCast(PreviousPosition, overlaps, ExplosionRange);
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
        // This replaces any direct-hit list, so the damage step uses blast victims only, with no
        // tag or owner filter.
        hitEntities = entities;

        DealDamageToHitEntities();

        if(string.IsNullOrEmpty(ExplosionPooledString) == false)
        {
            PoolObjectSettings settings = new PoolObjectSettings();
            settings.positionToSet = transform.position;
            PoolManager.Instance.GetPooledObject(ExplosionPooledString, settings);
        }

        if(ChickenIteration < MaxChickenIterations)
        {
            if(myWeapon is ProjectileWeapon pw)
            {
                // The yaw is a random whole degree from -180 to 179 around the current facing, and
                // the point one unit away becomes the aim target.
                Vector3 extraMove = Quaternion.AngleAxis(UnityEngine.Random.Range(-180, 180), Vector3.up) * transform.forward;
                extraMove += this.transform.position;
                GameObject go = pw.GetNewProjectile(extraMove);
                go.transform.position = this.transform.position;
                go.transform.LookAt(extraMove);
                Projectile p = go.GetComponent<Projectile>();
                if (p != null)
                {
                    if (p is ChickenProjectile cp)
                    {
                        cp.InitProjectile(myWeapon);
                        // This is set after InitProjectile, so the generation count carries from
                        // parent to child.
                        cp.ChickenIteration = ChickenIteration + 1;
                        myWeapon.PlayGunShootSound();
                    }
                }
            }
        }
    }

    private void RigToExplode()
    {
        waitingToExplode = true;
        explosionWaitTime = 0;
        if (projectileSphereCollider != null)
        {
            // While the chicken waits, its disabled collider no longer shows up in physics
            // queries.
            projectileSphereCollider.enabled = false;
        }

        if(ChickenAnimator != null)
        {
            ChickenAnimator.SetBool("Run", false);
            ChickenAnimator.SetBool("Turn Head", true);
        }
    }

    public override void ResetSettings()
    {
        base.ResetSettings();
        waitingToExplode = false;
        waitingAfterExplosion = false;
        ChickenIteration = 0;
        if (projectileSphereCollider != null)
        {
            projectileSphereCollider.enabled = true;
        }
    }
}
