/*
 * Scales the player's speed by 1 + AbilityAmount while this component exists. Initialize caches
 * the base speed and attaches a pooled effect to the player. Update reapplies the scale each
 * frame, and OnDestroy restores the cached speed and releases the effect.
 */
using UnityEngine;

// The sprained ankle ability
public class SprainedAnkleAbility : AbilityBase
{
	// Misc
	private float originalSpeed;
	private GameObject pooledParticle;
	
	public override void Initialize(AbilityData data, PlayerEntity player)
	{
		// Cache data
		base.Initialize(data, player);
		
		Debug.LogError("Initialize sprain");
		
		// Cache
		originalSpeed = playerEntity.playerController.originalSpeed;
		
		// Create scream
		pooledParticle = PoolManager.Instance.GetPooledObject("Sprain", new PoolObjectSettings()
		{
			positionToSet = Vector3.zero,
			parentToSet = ReferenceManager.Instance.playerEntity.gameObject,
			setLocalPositionAndRotation = true
		});
	}
	
	protected override void Update()
	{
		// Do we want to update?
		base.Update();
		
		// Scale player speed
		playerEntity.playerController.movementSpeed = playerEntity.playerController.originalSpeed;
		// Starting from the base speed each frame keeps the factor from compounding; e.g. base 4
		// with AbilityAmount -0.5 gives 2.
		playerEntity.playerController.movementSpeed *= 1 + abilityData.AbilityAmount;
	}
	
	protected override void OnDestroy()
	{
		Debug.LogError("destroyed sprain");

		base.OnDestroy();
		
		//reset
		playerEntity.playerController.movementSpeed = originalSpeed;
		if(!playerEntity.IsDead)
			PoolManager.ReturnObjectToPoolOrDestroyIt(pooledParticle);
	}
}
