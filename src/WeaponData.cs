/*
 * Editor asset holding one weapon's settings, created from the Data menu. Entities instantiate
 * prefab, which needs a WeaponBase component, and place it at offset under the weapon parent. Bots
 * use range both as the agent's stopping distance and as the firing distance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponData", menuName = "Data/Weapon", order = 1)]
public class WeaponData : ScriptableObject
{
    public int                      WeaponID;
    public string                   WeaponPublicName;
    public Sprite                   WeaponSprite;
    public string                   WeaponExplanation;
    public GameObject               prefab;
    public Vector3                  offset;

    public float                    damage;
    public float                    firerate;
    public float                    reloadtime;
    public int                      clipsize;
    /// <summary>
    /// Bots with charge-type weapons fire from this range multiplied by the enemy charge factor.
    /// </summary>
    public float                    range;
    public float                    dispersion;
    public float                    StartingVelocity;
    public float                    ProjectileGravity;

    public enum WeaponType
    {
        Pistol,
        Melee,
    }
    public WeaponType               weaponType = WeaponType.Pistol;
    public bool                     isAutomatic = false;
    public string                   SoundEffect;
    public string                   LocalSoundEffect;
    public string                   ReloadSoundEffect;
    public string                   projectileToUse = "";

    /// <summary>
    /// Header only groups the fields that follow in the Inspector.
    /// </summary>
    [Header("Melee weapon specific stuff")]
    public float                    MeleeDamageStartDelay = 0.4f;
    public float                    MeleeDamageDuration = 0.4f;

    [Header("Effects stuff")]
    public string                   tracerPoolIdentifier = "Tracer";
    public string                   BulletShellEffectIdentifier = "";
    
}
