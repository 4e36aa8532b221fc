/*
 * Shoots three projectiles per shot. The base weapon fires the aimed one, then one more is turned
 * left and one turned right about the vertical axis by random whole-degree angles. The two side
 * projectiles get no spread.
 */
using UnityEngine;

//This class determines how a projectile weapon shoots.
public class TriGun : ProjectileWeapon
{
    internal override void CreateProjectiles(Vector3 direction)
    {
        base.CreateProjectiles(direction);

        PlayerEntity pe = ownerEntity as PlayerEntity;
        Transform pcTransform;
        if (pe != null && pe.playerController != null)
        {
            pcTransform = pe.playerController.transform;
        }
        else
        {
            // Non-player owners take the side angles from the barrel's facing.
            pcTransform = barrelTransform;
        }

        Vector3 dir = pcTransform.forward;
        // The left offset is -30 to -16 degrees, turned into a world point one unit from the
        // barrel for LookAt.
        Vector3 left = Quaternion.AngleAxis(UnityEngine.Random.Range(-30, -15), Vector3.up) * dir;
        left += barrelTransform.position;
        GameObject go = GetNewProjectile(left);
        Projectile p = go.GetComponent<Projectile>();
        if (p != null)
        {
            p.InitProjectile(this);
        }

        Vector3 right = Quaternion.AngleAxis(UnityEngine.Random.Range(30, 15), Vector3.up) * dir;
        right += barrelTransform.position;
        go = GetNewProjectile(right);
        p = go.GetComponent<Projectile>();
        if (p != null)
        {
            p.InitProjectile(this);
        }
    }
}
