/*
 * Fires one instant ray from the barrel out to the weapon's range. It draws a tracer to the hit
 * point, or to full range on a miss. A struck player or enemy entity takes damage, with a headshot
 * flag, and a struck ragdoll is pushed.
 */
using UnityEngine;

public class HitScanWeapon : WeaponBase
{
    public override bool Shoot()
    {
        if (!base.Shoot())
            return false;

        RaycastHit hit;
        int reverseCombinedLayerMask = ~(LayerMask.GetMask("Enemy"));
        // This line is shown in the Scene view for five seconds.
        Debug.DrawLine(barrelTransform.position, barrelTransform.position + barrelTransform.forward * weaponData.range, Color.blue, 5);
        if (Physics.Raycast(barrelTransform.position, barrelTransform.forward, out hit, weaponData.range, reverseCombinedLayerMask))
        {
            CreateTracer(hit.point);
            HitTarget target = GetHitTarget(hit);
            if (target == HitTarget.Player || target == HitTarget.Enemy)
            {
                BaseEntity entity = GetHitEntity(hit);
                if (entity)
                {
                    // The head flag comes from the tag on the hit transform, not from the entity.
                    entity.TakeDamage(CalculateDamage(hit.transform.CompareTag("Head")));
                }
            }
            else if (target == HitTarget.Ragdoll)
            {
                ApplyForceToHitRagdoll(hit.transform.gameObject);
            }
        }
        else//Create the tracer shooting forwards to max range
        {
            if (muzzleFlash != null && weaponData != null)
            {
                CreateTracer(muzzleFlash.transform.position + muzzleFlash.transform.forward * weaponData.range);
            }
        }

        PlayGunShootSound();

        return true;
    }
}
