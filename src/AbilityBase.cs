using UnityEngine;

// The base class for abilities
public class AbilityBase : MonoBehaviour
{
	// Data
	internal AbilityData abilityData;

	// Misc
	protected PlayerEntity playerEntity;
	/// <summary>
	/// Negative infinity makes the cooldown lerp 1 from the start, so a new ability is usable at
	/// once.
	/// </summary>
	protected float timeAtLastUse = float.NegativeInfinity;

	// Start the ability
	public virtual void Initialize(AbilityData data, PlayerEntity player)
	{
		// Cache data
		this.abilityData = data;
		this.playerEntity = player;
	}

	// Perform the ability
	public virtual bool UseAbility(Vector3 location)
	{
		// Can we use the ability?
		if(!this.CanUse() )
			return false;

		// Start the cooldown
		timeAtLastUse = Time.time;

		return true;
	}

	// Update the ability - some abilities don't need this
	protected virtual void Update()
	{
	}

	// Returns true if the ability can be used
	protected virtual bool CanUse()
	{
		// If it's passive, we can't use it
		if(abilityData.isPassive)
			return false;

		// Make sure the ability isn't cooling down
		if(this.GetCooldownLerp() < 1)
			return false;

		// We can use it
		return true;
	}

	// Gets the lerp between cooling down and finished
	public float GetCooldownLerp()
	{
		// Fraction of the cooldown elapsed, clamped to 0..1; 2 seconds after use with a 4 second
		// cooldown gives 0.5.
		return Mathf.Clamp01(((Time.time - timeAtLastUse) / abilityData.AbilityCooldown));
	}

	protected virtual void OnDestroy()
	{
	}
}
