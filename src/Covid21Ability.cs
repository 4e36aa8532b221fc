using System;
using UnityEngine;

// The covid-21 ability
public class Covid21Ability : AbilityBase
{
	// Misc
	private float TimeAtLastCheck;
	/// <summary>
	/// Once a second, each living enemy has a 5% chance and the player a 1% chance of taking
	/// infinite damage.
	/// </summary>
	protected override void Update()
	{
		// Don't bother checks too often
		if(Time.time > TimeAtLastCheck + 1f)
		{
			// Resetting here keeps it to one roll per second whatever the frame rate.
			TimeAtLastCheck = Time.time;
			
			// Check enemies
			foreach(EnemyEntity enemy in GameManager.Instance.activeEnemies)
			{
				if(!enemy.IsDead && UnityEngine.Random.Range(0f, 1f) <= 0.05f)
				{
					enemy.TakeDamage(float.PositiveInfinity);
					
					// Spawn a covid 21 death effect
					PoolManager.Instance.GetPooledObject("CoronaDeath", new PoolObjectSettings()
					{
						positionToSet = enemy.transform.position
					});

					Debug.LogError("Enemy died of covid-21");
				}
			}

			// Check player
			if(UnityEngine.Random.Range(0f, 1f) <= 0.01f)
			{
				// The player roll runs on every check, whether or not any enemy died.
				ReferenceManager.Instance.playerEntity.TakeDamage(float.PositiveInfinity);
				
				// Spawn a covid 21 death effect
				PoolManager.Instance.GetPooledObject("CoronaDeath", new PoolObjectSettings()
				{
					positionToSet = ReferenceManager.Instance.playerEntity.transform.position
				});
				
				Debug.LogError("Player died of covid-21");
			}
		}
	}
}
