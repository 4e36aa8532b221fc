/*
 * Speeds the player up while this component exists. Initialize caches the controller's base speed
 * and attaches a pooled effect to the player. Update rescales the speed each frame, and OnDestroy
 * restores the cached speed and releases the effect.
 */
using UnityEngine;

// The nikas ability
public class NikasAbility : AbilityBase
{
	// Misc
	private float originalSpeed;
	private GameObject pooledParticle;
	
	public override void Initialize(AbilityData data, PlayerEntity player)
	{
		// Cache data
		base.Initialize(data, player);

		Debug.LogError("Initialize nikas");

		// Cache
		originalSpeed = playerEntity.playerController.originalSpeed;

		// Create scream
		pooledParticle = PoolManager.Instance.GetPooledObject("Nikas", new PoolObjectSettings()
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

		// Make player faster
		playerEntity.playerController.movementSpeed = playerEntity.playerController.originalSpeed;
		// Resetting to the base speed first keeps the boost from compounding each frame; e.g. base
		// 4 with AbilityAmount 0.5 gives 6.
		playerEntity.playerController.movementSpeed *= 1 + abilityData.AbilityAmount;
	}

	protected override void OnDestroy()
	{
		Debug.LogError("OnDestroy nikas");
		base.OnDestroy();

		//reset
		playerEntity.playerController.movementSpeed = originalSpeed;
		if(!playerEntity.IsDead)
			PoolManager.ReturnObjectToPoolOrDestroyIt(pooledParticle);
	}
}
