/*
 * Moves a pooled projectile in fixed steps and damages whatever it sweeps through. InitProjectile
 * records the start position, owner, weapon data and a forward velocity. FixedUpdate then runs
 * ProjectileFixedUpdate while the projectile is authoritative, initialised and not being
 * destroyed. Each step checks range, applies gravity, moves, then sphere-casts from the previous
 * position over the distance moved. On a hit it damages hitEntities and returns the object to the
 * pool. Subclasses change this flow through WeaponRange, HitDetection, Cast,
 * ProjectileMovedMaxRange and ResetSettings, and ResetSettings clears beingDestroyed for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used for projectiles that move during multiple frames. On hit, deals damage to the hit entities.
/// </summary>
public class Projectile : MonoBehaviour, IPooledResettable
{
    public SphereCollider projectileSphereCollider;

    internal bool isAuthorative = true;

    internal BaseEntity ownerEntity;
    internal WeaponData weaponData;
    internal WeaponBase myWeapon; // This could be a problem if weapon is deleted and destroyed.

    protected Vector3 Velocity;
    protected Vector3 StartPosition;
    protected Vector3 PreviousPosition;
    protected float _sendInterval;
    protected bool beingDestroyed = false;

    protected List<BaseEntity> hitEntities = new List<BaseEntity>();

    protected RaycastHit[] _Hits = new RaycastHit[16]; // Increase this if bullets are going crazy

    protected virtual float WeaponRange()
    {
        return weaponData.range;
    }

    private void FixedUpdate()
    {
        if (isAuthorative == false)
            return;

        if (beingDestroyed)
            return;

        if (weaponData == null)
            return;

        ProjectileFixedUpdate();
    }

    protected virtual void ProjectileFixedUpdate()
    {
        Transform _transform = transform;

        // Range is measured from the previous position. The step that crosses the limit still
        // moves and checks for hits, and the next step ends the flight.
        if (Vector3.Distance(PreviousPosition, StartPosition) > WeaponRange())
        {
            ProjectileMovedMaxRange();
            return;
        }

        if (weaponData.ProjectileGravity > 0)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step. A gravity of 9.8 adds
            // about 0.2 of downward speed per 0.02-second step.
            Velocity += Vector3.down * (weaponData.ProjectileGravity * Time.deltaTime);
        }
        _transform.position += Velocity * Time.deltaTime;

        Vector3 delta = _transform.position - PreviousPosition;
        Vector3 direction = delta.normalized;
        float magnitude = delta.magnitude;

        // A zero-length move would give a zero direction, so no cast is made and PreviousPosition
        // is kept.
        if (Mathf.Approximately(magnitude, 0.0f))
        {
            return;
        }

        // If the owner has gone since launch, the projectile ends here, because hit filtering
        // needs the owner's tag.
        if (ownerEntity == null)
        {
            DestroyProjectile();
            return;
        }

        if (HitDetection(direction, magnitude))
        {
            DealDamageToHitEntities();
            
            DestroyProjectile();
        }

        PreviousPosition = _transform.position;
    }

    protected virtual bool HitDetection(Vector3 direction, float magnitude)
    {
        int hits = Cast(PreviousPosition, direction, _Hits, magnitude);
        string ownerTag = ownerEntity.tag;
        string projectileTag = this.tag;
        List<BaseEntity> enemyEntities = new List<BaseEntity>();
        bool hitSomething = false;
        for (int i = 0; i < hits; i++)
        {
            RaycastHit h = _Hits[i];
            Transform t = h.transform;
            // Colliders tagged like the owner or like the projectile are passed over.
            if (t && (t.CompareTag(ownerTag) || t.CompareTag(projectileTag)) == false)
            {
                BaseEntity enemyEntity = t.GetComponent<BaseEntity>();
                if (enemyEntity != null)
                {
                    // The owner and dead entities neither join the list nor count as a hit, so the
                    // projectile flies on through them.
                    if (enemyEntity == ownerEntity || enemyEntity.IsDead)
                        continue;

                    enemyEntities.Add(enemyEntity);
                }

                // Any other collider counts as a hit, with or without an entity, so walls stop the
                // projectile.
                hitSomething = true;
            }
        }

        // The list is replaced on every check, so it holds only entities from the latest step.
        hitEntities = enemyEntities;

        return hitSomething;
    }

    protected virtual void DealDamageToHitEntities()
    {
        foreach (BaseEntity be in hitEntities)
        {
            if (myWeapon != null)
            {
                be.TakeDamage(myWeapon.CalculateDamage(false));
            }
            else
            {
                // Without a weapon, the flat damage from the weapon data is used.
                be.TakeDamage(weaponData.damage);
            }
        }
    }

    protected virtual int Cast(Vector3 origin, Vector3 direction, RaycastHit[] hits, float distance)
    {
        if (projectileSphereCollider != null)
        {
            return Physics.SphereCastNonAlloc(origin, projectileSphereCollider.radius, direction, hits, distance);
        }
        else
        {
            // A radius of 0.4 is used when no sphere collider is assigned.
            return Physics.SphereCastNonAlloc(origin, 0.4f, direction, hits, distance);
        }
    }

    protected virtual int OverlapCast(Vector3 origin, Collider[] hits, float radius)
    {
        return Physics.OverlapSphereNonAlloc(origin, radius, hits);
    }

    public virtual void InitProjectile(WeaponBase weaponShotFrom)
    {
        StartPosition = transform.position;
        PreviousPosition = transform.position;
        myWeapon = weaponShotFrom;
        weaponData = weaponShotFrom.weaponData;
        ownerEntity = weaponShotFrom.ownerEntity;
        Velocity = transform.forward * weaponData.StartingVelocity;
    }

    public virtual void InitProjectile(BaseEntity entityShotFrom, WeaponData weaponData)
    {
        StartPosition = transform.position;
        PreviousPosition = transform.position;
        this.myWeapon = null;
        this.weaponData = weaponData;
        ownerEntity = entityShotFrom;
        Velocity = transform.forward * this.weaponData.StartingVelocity;
    }

    public virtual void DestroyProjectile()
    {
        beingDestroyed = true;
        PoolManager.ReturnObjectToPoolOrDestroyIt(this.gameObject);
    }

    public virtual void ProjectileMovedMaxRange()
    {
        DestroyProjectile();
    }

    public virtual void ResetSettings()
    {
        beingDestroyed = false;
    }
}
