/*
 * Fires one pooled projectile per shot. The aim point is the barrel plus the aim forward plus a
 * spread offset. The projectile is taken from the pool named in the weapon data, placed at the
 * barrel, turned toward that point and initialised with this weapon.
 */
using UnityEngine;

//This class determines how a projectile weapon shoots.
public class ProjectileWeapon : WeaponBase
{
    public override bool Shoot()
    {
        if (!base.Shoot())
            return false;

        PlayerEntity pe = ownerEntity as PlayerEntity;
        Transform pcTransform;
        if (pe != null && pe.playerController != null)
        {
            pcTransform = pe.playerController.transform;
        }
        else
        {
            pcTransform = ownerEntity.transform;
        }

        // This is a world point for LookAt, not a direction.
        Vector3 dir = barrelTransform.position + pcTransform.forward;
        dir += GetSpreadVector(pcTransform);

        CreateProjectiles(dir);

        PlayGunShootSound();

        return true;
    }

    internal virtual void CreateProjectiles(Vector3 direction)
    {
        GameObject go = GetNewProjectile(direction);
        Projectile p = go.GetComponent<Projectile>();
        if (p != null)
        {
            p.InitProjectile(this);
        }
    }

    internal virtual GameObject GetNewProjectile(Vector3 direction)
    {
        //Lazy Way for determining type of projectile.
        string proj = weaponData.projectileToUse;
        if (string.IsNullOrEmpty(proj))
        {
            Debug.LogError("projectile string is empty!?!?");
            // Callers get null when no projectile name is set or when the pool returns nothing.
            return null;
        }

        GameObject go = PoolManager.Instance.GetPooledObject(proj);
        if (go == null)
        {
            Debug.LogError("no projectile!?!?");
            return null;
        }

        go.transform.position = barrelTransform.position;
        go.transform.LookAt(direction);

        return go;
    }
}
