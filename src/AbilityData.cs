using UnityEngine;

/// <summary>
/// Designer-authored ability stats, created from the Data/Ability asset menu.
/// </summary>
[CreateAssetMenu(fileName = "AbilityData", menuName = "Data/Ability", order = 2)]
public class AbilityData : ScriptableObject
{
    public int                      AbilityID;
    /// <summary>
    /// Must be the exact name of the AbilityBase subclass to add.
    /// </summary>
    public string                   AbilityClassName;
    public Sprite                   AbilitySprite;
    public float                    AbilityCooldown;
    public float                    AbilityAmount;
    public bool                     isPassive;
}
