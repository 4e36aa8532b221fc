/*
 * Makes an enemy charge as its melee attack. The bot turns to its target and waits the swing start
 * delay. It is then slid from its start toward a goal point over the swing duration, and each
 * player it touches takes damage once. Each frame an axis-aligned box around the owner is checked,
 * and a blood splat spawns for every overlapping player collider. isMeleeing stays true from the
 * start until the charge ends or is cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeleeChargeWeapon : MeleeWeapon
{
    protected override IEnumerator DoMeleeSwing()
    {
        EnemyEntity enemy = ownerEntity as EnemyEntity;

        isMeleeing = true;

        Vector3 goalPos = ownerEntity.transform.forward * weaponData.range;

        if(enemy)
        {
            enemy.myBot.transform.LookAt(enemy.myBot.currentTarget.transform);
            // The goal distance is the weapon range scaled by the shared charge setting. With
            // range 4 and a setting of 2, the bot ends 8 units ahead.
            goalPos = enemy.myBot.transform.position + enemy.myBot.transform.forward * weaponData.range * ReferenceManager.Instance.enemyChargeRange;
        }

        yield return new WaitForSeconds(meleeSwingStartDelay);

        List<BaseEntity> hitEntities = new List<BaseEntity>();

        float timeSwung = 0;
        Vector3 startPos = ownerEntity.transform.position;

        PoolObjectSettings settings = new PoolObjectSettings();
        settings.positionToSet = this.transform.position;
        GameObject go = PoolManager.Instance.GetPooledObject("MeleeSlash", settings);
        go.transform.LookAt(this.transform.position + this.transform.forward);

        // These are half-extents, so range 4 gives a box 4 units on each side.
        Vector3 size = new Vector3(weaponData.range * 0.5f, weaponData.range * 0.5f, weaponData.range * 0.5f);

        Vector3 pos = Vector3.Lerp(startPos, goalPos, 0);

        while(timeSwung < meleeSwingDuration)
        {
            if (ownerEntity.IsDead)
            {
                isMeleeing = false;
                yield break;
            }

            // An owner that is not an EnemyEntity with a bot ends the loop here and deals no
            // damage.
            if(enemy == null || enemy.myBot == null)
            {
                isMeleeing = false;
                yield break;
            }

            // With timeSwung at 0.4 of a 0.8 duration, the bot sits halfway to the goal.
            pos = Vector3.Lerp(startPos, goalPos, timeSwung / meleeSwingDuration);

            if (enemy)
            {
                enemy.myBot.transform.position = pos;
            }

            int reverseCombinedLayerMask = ~(1 << ownerEntity.gameObject.layer);
            int hits = Physics.OverlapBoxNonAlloc(ownerEntity.transform.position, size, hitColliders, Quaternion.identity, reverseCombinedLayerMask);
            for (int i = 0; i < hits; i++)
            {
                Collider coll = hitColliders[i];
                if (coll == null)
                    continue;

                HitTarget ht = GetHitTarget(coll);
                if (ht == HitTarget.Player)
                {
                    PoolObjectSettings bloodSettings = new PoolObjectSettings();
                    bloodSettings.positionToSet = coll.transform.position;
                    PoolManager.Instance.GetPooledObject("BloodSplat", bloodSettings);
                    BaseEntity enemyEntity = coll.transform.GetComponent<BaseEntity>();
                    if (!hitEntities.Contains(enemyEntity))
                    {
                        hitEntities.Add(enemyEntity);
                        enemyEntity.TakeDamage(CalculateDamage(false));
                    }
                }
            }

            timeSwung += Time.deltaTime;
            // This yields once per rendered frame, so Time.deltaTime is the matching frame step.
            yield return new WaitForEndOfFrame();
        }

        isMeleeing = false;
    }
}
