using UnityEngine;

// The nothing ability
public class NothingAbility : AbilityBase
{
}
