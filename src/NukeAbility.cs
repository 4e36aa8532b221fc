using UnityEngine;

// The nuke ability
public class NukeAbility : AbilityBase
{
	/// <summary>
	/// Every listed enemy takes infinite damage, then the player takes 99% of current health, 198
	/// from 200.
	/// </summary>
	public override bool UseAbility(Vector3 location)
	{
		// Do we need the base stuff?
		if(!base.UseAbility(location) )
			return false;

		// Kill all enemies
		foreach(EnemyEntity enemy in GameManager.Instance.activeEnemies)
		{
			enemy.TakeDamage(float.PositiveInfinity);
		}

		// Hurt the player
		ReferenceManager.Instance.playerEntity.TakeDamage(ReferenceManager.Instance.playerEntity.CurrentHealth * 0.99f);

		// Spawn effect
		PoolManager.Instance.GetPooledObject("NukeExplosion", new PoolObjectSettings()
		{
			positionToSet = playerEntity.transform.position
		});
		
		return true;
	}
}
