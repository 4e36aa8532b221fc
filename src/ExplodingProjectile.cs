/*
 * Adds an area blast to a normal projectile. On a contact hit, entities within explosionRadius of
 * the current position join the damage list, and then the base update damages them and returns the
 * projectile to the pool. An optional pooled effect appears every time the projectile is
 * destroyed, including at full range.
 */
using UnityEngine;

public class ExplodingProjectile : Projectile
{
    public float explosionRadius = 1;

    public string explosionEffect;

    private Collider[] colliders = new Collider[16];

    protected override bool HitDetection(Vector3 direction, float magnitude)
    {
        bool hit = base.HitDetection(direction, magnitude);
        if (hit)
        {
            ExplosionHitDetection();
        }

        return hit;
    }

    private void ExplosionHitDetection()
    {
        string ownerTag = ownerEntity.tag;
        string projectileTag = this.tag;
        // At most 16 colliders are read, and any beyond the buffer are ignored.
        int hits = Physics.OverlapSphereNonAlloc(transform.position, explosionRadius, colliders);
        for (int i = 0; i < hits; i++)
        {
            Transform t = colliders[i].transform;
            if (t && ((t.CompareTag(ownerTag) || t.CompareTag(projectileTag))) == false)
            {
                BaseEntity enemyEntity = t.GetComponent<BaseEntity>();
                // Entities already struck directly are skipped, so none is damaged twice.
                if (enemyEntity != null && hitEntities.Contains(enemyEntity) == false)
                {
                    hitEntities.Add(enemyEntity);
                }
            }
        }
    }

    public override void DestroyProjectile()
    {
        base.DestroyProjectile();
        if (string.IsNullOrEmpty(explosionEffect) == false)
        {
            PoolObjectSettings settings = new PoolObjectSettings();
            settings.positionToSet = this.transform.position;
            PoolManager.Instance.GetPooledObject(explosionEffect, settings);
        }
    }
}
