using UnityEngine;

// The instant transmission ability
public class InstantTransmissionAbility : AbilityBase
{
	/// <summary>
	/// Teleports to the given location with no range check.
	/// </summary>
	public override bool UseAbility(Vector3 location)
	{
		// Do we need the base stuff?
		if(!base.UseAbility(location) )
			return false;

		// Move to location
		this.playerEntity.playerController.characterController.enabled = false;
		// The CharacterController is off during the move because it overrides a direct position
		// change.
		this.playerEntity.playerController.transform.position = location;
		this.playerEntity.playerController.characterController.enabled = true;

		// Spawn effect
		PoolManager.Instance.GetPooledObject("InstantTransmission", new PoolObjectSettings()
		{
			positionToSet = Vector3.zero,
			parentToSet = ReferenceManager.Instance.playerEntity.gameObject,
			setLocalPositionAndRotation = true
		});
		
		return true;
	}
}
