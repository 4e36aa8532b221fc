using UnityEngine;

// The beer ability
public class BeerAbility : AbilityBase
{
	/// <summary>
	/// Heals by AbilityAmount and attaches the drink effect at the player's origin, only when the
	/// base check passes and starts the cooldown.
	/// </summary>
	public override bool UseAbility(Vector3 location)
	{
		// Do we need the base stuff?
		if(!base.UseAbility(location) )
			return false;

		// Heal the player
		ReferenceManager.Instance.playerEntity.TakeHealing(abilityData.AbilityAmount);

		// Spawn a drink effect
		PoolManager.Instance.GetPooledObject("DrinkBeer", new PoolObjectSettings()
		{
			positionToSet = Vector3.zero,
			parentToSet = ReferenceManager.Instance.playerEntity.gameObject,
			setLocalPositionAndRotation = true
		});
		
		return true;
	}
}
