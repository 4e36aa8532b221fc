/*
 * Gives weapons a delayed melee swing. When the base allows a shot, Shoot starts a coroutine that
 * waits the start delay. Then, each frame for the swing duration, it checks a box half the range
 * in front of where the owner stood, and each player or enemy entity inside takes damage once.
 * isMeleeing covers both the delay and the swing, and the swing stops early if the owner dies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MeleeWeapon : WeaponBase
{
    protected Collider[] hitColliders = new Collider[16];
    protected float meleeSwingStartDelay = 0.4f;
    protected float meleeSwingDuration = 0.8f;

    internal bool isMeleeing = false;
    private GameObject go;

    /// <summary>
    /// This is left empty so the base per-frame behaviour does not run for melee weapons.
    /// </summary>
    protected override void Update()
    {
    }

    public override void Initialize(BaseEntity owner, WeaponData weaponData)
    {
        base.Initialize(owner, weaponData);

        // The timings come from the weapon data and replace the field defaults.
        meleeSwingStartDelay = weaponData.MeleeDamageStartDelay;
        meleeSwingDuration = weaponData.MeleeDamageDuration;
    }

    public override bool Shoot()
    {
        if (base.Shoot())
        {
            StartCoroutine(DoMeleeSwing());

            return true;
        }

        return false;
    }

    protected virtual IEnumerator DoMeleeSwing()
    {
        isMeleeing = true;
        yield return new WaitForSeconds(meleeSwingStartDelay);

        List<BaseEntity> hitEntities = new List<BaseEntity>();

        float timeSwung = 0;
        // This is taken once after the delay, so the hit box stays put if the owner moves or
        // turns.
        Vector3 startPos = ownerEntity.transform.position + ownerEntity.transform.forward * weaponData.range * 0.5f;

        HitTarget ht;

        PoolObjectSettings settings = new PoolObjectSettings();
        settings.positionToSet = this.transform.position;
        GameObject go = PoolManager.Instance.GetPooledObject("MeleeSlash", settings);
        if (ownerEntity is PlayerEntity)
        {
            go.transform.LookAt(ownerEntity.transform.position + ownerEntity.transform.forward);
        }
        else
        {
            // Non-player owners aim the slash effect along the weapon's own facing.
            go.transform.LookAt(this.transform.position + this.transform.forward);
        }

        Vector3 size = new Vector3(weaponData.range * 0.5f, weaponData.range * 0.5f, weaponData.range * 0.5f);

        while (timeSwung < meleeSwingDuration)
        {
            if (ownerEntity.IsDead)
            {
                isMeleeing = false;
                yield break;
            }

            // Colliders on the wielder's own layer are never checked.
            int reverseCombinedLayerMask = ~(LayerMask.GetMask(LayerMask.LayerToName(ownerEntity.gameObject.layer)));
            int hits = Physics.OverlapBoxNonAlloc(startPos, size, hitColliders, Quaternion.identity, reverseCombinedLayerMask);
            for (int i = 0; i < hits; i++)
            {
                Collider coll = hitColliders[i];
                if (coll == null)
                    continue;

                ht = GetHitTarget(coll);
                if(ht == HitTarget.Player || ht == HitTarget.Enemy)
                {
                    BaseEntity enemyEntity = coll.transform.GetComponent<BaseEntity>();
                    // Entities are listed per swing, so one that overlaps on many frames takes
                    // damage only on the first.
                    if (!hitEntities.Contains(enemyEntity))
                    {
                        hitEntities.Add(enemyEntity);
                        enemyEntity.TakeDamage(CalculateDamage(false));
                    }
                }
            }

            timeSwung += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        isMeleeing = false;
    }
}
