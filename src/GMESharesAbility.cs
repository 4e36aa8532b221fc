using UnityEngine;

// The shares ability
public class GMESharesAbility : AbilityBase
{
}
