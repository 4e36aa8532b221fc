using UnityEngine;

// The erase ability
public class EraserAbility : AbilityBase
{
	/// <summary>
	/// Skips base.UseAbility so the cooldown starts only when an enemy is actually hit.
	/// </summary>
	public override bool UseAbility(Vector3 location)
	{
		// Can we use the ability?
		if(!this.CanUse() )
			return false;

		// Find nearest enemy
		float closestDist = float.PositiveInfinity;
		float dist;
		EnemyEntity closestEnemy = null;

		// Check enemies for proximity
		foreach(EnemyEntity enemy in GameManager.Instance.activeEnemies)
		{
			if(!enemy.IsDead)
			{
				// Find distance
				dist = Vector3.Distance(location, enemy.transform.position);

				// Don't accept distances too far away
				if(dist > abilityData.AbilityAmount)
					continue;

				// Is it closer than the closest so far?
				if(dist < closestDist)
				{
					closestDist = dist;
					closestEnemy = enemy;
				}
			}

		}

		// Kill closest
		if(closestEnemy != null)
		{
			// Get time
			timeAtLastUse = Time.time;
			closestEnemy.TakeDamage(float.PositiveInfinity);
		}

		// Fire bomb - even if it couldn't find a legal target
		PoolManager.Instance.GetPooledObject("Erase", new PoolObjectSettings()
		{
			positionToSet = location
		});
		
		// Returns true even when nothing was hit, though no cooldown was started then.
		return true;
	}
}
