using System.Collections.Generic;
using UnityEngine;

public class ShotgunWeapon : WeaponBase
{
    private Dictionary<BaseEntity, float> shotgunDamages = new Dictionary<BaseEntity, float>();

    public override bool Shoot()
    {
        if (!base.Shoot()) { return false; }

        // Replaced on each shot, so damage totals never carry over between shots.
        shotgunDamages = new Dictionary<BaseEntity, float>();

        return true;
    }

    private void DealShotgunDamage()
    {
        if (shotgunDamages.Count <= 0)
            return;
    }
}
