/*
 * Base behaviour for a weapon held by an entity. Initialize binds the owner and data, fills the
 * clip and turns the fire rate into a minimum time between shots. Shoot checks that interval, the
 * reload flag and the clip count, then spends a bullet, shows effects and schedules a reload when
 * the clip runs dry. Reload raises the flag that Shoot and ReloadCoroutine both read, and
 * CancelReload lowers it. The protected helpers for spread, tracers, hit lookup and hit
 * classification are there for subclasses resolving their own shots.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    public Transform barrelTransform;

    internal BaseEntity ownerEntity;
    internal WeaponData weaponData;

    private float _timeAtLastShot;
    /// <summary>
    /// Compared against 0 with ==, so it only ever changes in whole steps: decrement per shot,
    /// refill to clipSize.
    /// </summary>
    internal float _bulletsInClip;
    /// <summary>
    /// Stays 0 when firerate is 0, so the interval check in Shoot then never blocks a shot.
    /// </summary>
    private float _secondsPerShot;

    private bool _isReloading;

    public GameObject muzzleFlash;
    public float muzzleFlashDuration;
    internal float currentVerticalRecoilAdded;

    private EntityAnimator entityAnimator => ownerEntity.entityAnimator;
    internal int clipSize => weaponData.clipsize;

    public virtual void Initialize(BaseEntity owner, WeaponData weaponData)
    {
        ownerEntity = owner;
        this.weaponData = weaponData;

        SetClipsizeMultiplier();
        // clipSize reads weaponData, so the field must be assigned before the clip is filled.
        _bulletsInClip = clipSize;

        if (this.weaponData.firerate != 0)
        {
            // The reciprocal of shots per second gives the seconds that must pass between two
            // shots.
            _secondsPerShot = 1/this.weaponData.firerate;
        }
    }

    protected virtual void Update()
    {
    }

    public virtual bool Shoot()
    {
        if (Time.time < _timeAtLastShot + _secondsPerShot)
        {
            return false;
        }

        if (_isReloading)
        {
            return false;
        }

        // With clipSize 0 the count just goes negative on each shot and no automatic reload ever
        // happens.
        if (_bulletsInClip == 0 && clipSize > 0)
        {
            // Pulling the trigger on an empty clip starts the reload but fires nothing this call.
            Reload();
            return false;
        }

        if (entityAnimator)
        {
            entityAnimator.SetIsFiring();
        }

        _timeAtLastShot = Time.time;
        _bulletsInClip--;
        ShowMuzzle();
        
        ShowBulletShellEffect();


        // Firing the last bullet schedules a reload shortly after, so the next pull does not have
        // to start it.
        if (_bulletsInClip == 0 && clipSize > 0)
        {
            ReloadAfterWait(0.1f);
        }

        return true;
    }

    public float CalculateDamage(bool headShot)
    {
        var dmg = weaponData.damage;
        // Only enemy owners are scaled by difficulty, so the player's damage is the same at every
        // difficulty.
        if (ownerEntity is EnemyEntity)
        {
            dmg *= GameManager.Instance.difficultyMultiplier;
        }
        if (headShot)
        {
            // Example: damage 20, enemy owner with multiplier 2, headshot gives 20 * 2 * 1.5 = 60.
            float headMultiplier = 1.5f;
            dmg *= headMultiplier;
        }
        return dmg;
    }

    internal virtual void PlayGunShootSound()
    {
        if (!string.IsNullOrEmpty(weaponData.LocalSoundEffect))
        {
            SoundEffectManager.Instance.PlaySoundEffect(weaponData.LocalSoundEffect, ownerEntity.transform.position);
        }
    }
    
    protected void ShowMuzzle()
    {
        if (muzzleFlash != null)
        {
            muzzleFlash.SetActive(true);
            // Each shot queues its own DisableMuzzle, so an earlier pending call can hide a flash
            // a later shot re-showed.
            Invoke(nameof(DisableMuzzle), muzzleFlashDuration);
        }
    }

    private void DisableMuzzle()
    {
        if (muzzleFlash != null)
        {
            muzzleFlash.SetActive(false);
        }
    }

    protected void ShowBulletShellEffect()
    {
        if (ownerEntity == null) return;

        if (!string.IsNullOrEmpty(weaponData.BulletShellEffectIdentifier))
        {
            PoolManager.Instance.GetPooledObject(weaponData.BulletShellEffectIdentifier, new PoolObjectSettings()
            {
                positionToSet = this.transform.position
            });
        }
    }

    private void ReloadAfterWait(float wait)
    {
        Invoke(nameof(Reload), wait);
    }

    public virtual void Reload()
    {
        // A full clip or a reload in progress makes the call a no-op, which absorbs the delayed
        // call from ReloadAfterWait.
        if (_bulletsInClip == clipSize || _isReloading) return;

        _isReloading = true;
        if (entityAnimator) entityAnimator.SetReloadingState(true);

        // The reload timer ends along with this weapon's GameObject. BaseEntity.ChangeWeapon cancels
        // the reload of a weapon it puts away, so its next trigger pull reloads it.
        Timing.RunCoroutine(ReloadCoroutine().CancelWith(gameObject));
        
        if (!string.IsNullOrEmpty(weaponData.ReloadSoundEffect))
        {
            SoundEffectManager.Instance.PlaySoundEffect(weaponData.ReloadSoundEffect);
        }
    }

    public virtual void CancelReload()
    {
        _isReloading = false;
        if (entityAnimator) entityAnimator.SetReloadingState(false);
    }

    protected Vector3 GetSpreadVector(Transform directionTransform)
    {
        // The two random axis offsets pick a direction in the plane of the transform's up and
        // right vectors.
        Vector3 spread = directionTransform.up * Random.Range(-weaponData.dispersion, weaponData.dispersion);
        spread += directionTransform.right * Random.Range(-weaponData.dispersion, weaponData.dispersion);
        // Normalizing then rescaling sets the offset's length to a random value up to dispersion,
        // whatever the direction.
        spread = spread.normalized * Random.Range(0, weaponData.dispersion);

        return spread;
    }
    private IEnumerator<float> ReloadCoroutine()
    {
        yield return Timing.WaitForSeconds(weaponData.reloadtime);
        // CancelReload may have lowered the flag during the wait; then the clip is not refilled.
        if (_isReloading)
        {
            _isReloading = false;
            _bulletsInClip = clipSize;

            if (entityAnimator) entityAnimator.SetReloadingState(false);
        }
    }
    
    protected void CreateTracer(Vector3 position)
    {
        if (muzzleFlash != null)
        {
            GameObject tracer = PoolManager.Instance.GetPooledObject(weaponData.tracerPoolIdentifier);

            // The tracer starts at the muzzle, so tracers need a muzzle flash object to exist at
            // all.
            tracer.transform.position = muzzleFlash.transform.position;
            // Coroutines cannot start on an inactive GameObject; the tracer then just stays where
            // it was placed.
            if (gameObject.activeSelf)
            {
                StartCoroutine(MoveTracer(tracer, position));
            }
        }
    }

    private IEnumerator MoveTracer(GameObject tracer, Vector3 position)
    {
        float timeToMove = 0.05f;
        float timeMoved = 0;
        var startPos = tracer.transform.position;

        while (timeMoved < timeToMove)
        {
            // The tracer can be deactivated or destroyed mid-flight; moving then stops but the
            // loop still runs out its time.
            if (tracer && tracer.activeSelf)
            {
                // The fraction timeMoved / timeToMove moves the tracer linearly from the muzzle to
                // the hit point over 0.05 seconds.
                tracer.transform.position = Vector3.Lerp(startPos, position, timeMoved / timeToMove);
            }

            timeMoved += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
    //Other
    protected BaseEntity GetHitEntity(RaycastHit hit)
    {
        BaseEntity entity;

        // Head colliders belong to a Limb whose attachedEntity is the entity hit; any other
        // collider needs a BaseEntity on its own transform.
        if (hit.transform.CompareTag("Head"))
        {
            Limb limb = hit.transform.GetComponent<Limb>();

            if (limb)
            {
                entity = limb.attachedEntity;

                if (entity)
                {
                    return entity;
                }
                else
                {
                    Debug.LogError("Hit a limb but limb has no attached entity!");
                }
            }
        }
        else
        {
            entity = hit.transform.GetComponent<BaseEntity>();
            if (entity)
            {
                return entity;
            }
            else
            {
                Debug.LogError("Hit " + hit.transform + " but it has no attached entity!");
            }
        }
        // Every failed lookup logs an error and returns null, so callers must check the result.
        return null;
    }

    protected void ApplyForceToHitRagdoll(GameObject hitObject)
    {
        Rigidbody rb = hitObject.GetComponentInParent<Rigidbody>();

        if (rb)
        {
            // Adding up tilts the push 45 degrees upward for a level hit: a target straight ahead
            // along x gets (1,0,0) + (0,1,0).
            var forceDirection = (hitObject.transform.position - transform.position).normalized + Vector3.up;
            // Normalizing again keeps the impulse at magnitude 4 whatever the angle.
            rb.AddForce(forceDirection.normalized * 4, ForceMode.Impulse);
        }
    }

    protected HitTarget GetHitTarget(RaycastHit hit)
    {
        GameObject hitObject = hit.transform.gameObject;

        // Enemy and Boss layers both count as Enemy; checks run in order and the first match wins.
        if (hitObject.layer == LayerMask.NameToLayer("Enemy") || hitObject.layer == LayerMask.NameToLayer("Boss"))
        {
            return HitTarget.Enemy;
        }

        if (hitObject.layer == LayerMask.NameToLayer("Player"))
        {
            return HitTarget.Player;
        }

        if (hitObject.layer == LayerMask.NameToLayer("Ragdoll"))
        {
            return HitTarget.Ragdoll;
        }

        return HitTarget.Default;
    }

    /// <summary>
    /// Same layer classification as the RaycastHit overload, for hits reported as colliders.
    /// </summary>
    protected HitTarget GetHitTarget(Collider col)
    {
        GameObject hitObject = col.gameObject;

        if (hitObject.layer == LayerMask.NameToLayer("Enemy") || hitObject.layer == LayerMask.NameToLayer("Boss"))
        {
            return HitTarget.Enemy;
        }
        
        if (hitObject.layer == LayerMask.NameToLayer("Player"))
        {
            return HitTarget.Player;
        }

        if (hitObject.layer == LayerMask.NameToLayer("Ragdoll"))
        {
            return HitTarget.Ragdoll;
        }

        return HitTarget.Default;
    }
    private void SetClipsizeMultiplier()
    {
    }
}
