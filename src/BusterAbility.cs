using UnityEngine;

// The buster ability
public class BusterAbility : AbilityBase
{
}
