/*
 * Fires pelletCount rays from the barrel in one shot, each with spread, and draws a tracer for
 * each. It sums the damage each player or enemy entity takes from its pellets, head bonuses
 * included, and applies the totals after all rays are cast.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotgunWeapon : WeaponBase
{
    public int pelletCount = 8;
    private Dictionary<BaseEntity, float> shotgunDamages = new Dictionary<BaseEntity, float>();

    public override bool Shoot()
    {
        if (!base.Shoot()) { return false; }

        // A fresh map each shot keeps totals from an earlier blast out of this one.
        shotgunDamages = new Dictionary<BaseEntity, float>();

        // Leaves out the owner's layer, as MeleeWeapon does.
        int reverseCombinedLayerMask = ~(LayerMask.GetMask(LayerMask.LayerToName(ownerEntity.gameObject.layer)));
        for (int i = 0; i < pelletCount; i++)
        {
            RaycastHit hit;
            Vector3 direction = barrelTransform.forward + GetSpreadVector(barrelTransform);
            if (Physics.Raycast(barrelTransform.position, direction, out hit, weaponData.range, reverseCombinedLayerMask))
            {
                CreateTracer(hit.point);
                HitTarget target = GetHitTarget(hit);
                if (target == HitTarget.Player || target == HitTarget.Enemy)
                {
                    BaseEntity entity = GetHitEntity(hit);
                    if (entity)
                    {
                        float damage;
                        // TryGetValue leaves damage at 0 for a new entity. Three body pellets of
                        // 10 each add up to 30.
                        shotgunDamages.TryGetValue(entity, out damage);
                        shotgunDamages[entity] = damage + CalculateDamage(hit.transform.CompareTag("Head"));
                    }
                }
            }
            else
            {
                // The direction is normalised because forward plus spread is longer than one, so
                // the miss tracer ends exactly at range.
                CreateTracer(barrelTransform.position + direction.normalized * weaponData.range);
            }
        }

        // Each entity takes its pellets' total as one hit.
        DealShotgunDamage();

        PlayGunShootSound();

        return true;
    }

    private void DealShotgunDamage()
    {
        if (shotgunDamages.Count <= 0)
            return;

        foreach (KeyValuePair<BaseEntity, float> shotgunDamage in shotgunDamages)
        {
            shotgunDamage.Key.TakeDamage(shotgunDamage.Value);
        }
    }
}
