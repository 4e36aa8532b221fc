/*
 * Shared health and weapon handling for characters. Awake caches the child EntityAnimator and this
 * object's Collider. Damage and healing change one health value; at zero or below IsDead is true,
 * the collider is disabled and, for a PlayerEntity, the death screen is shown and scaled time
 * stops. Added weapons are moved under weaponParent, and ChangeWeapon keeps at most one of them
 * active as currentWeapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseEntity : MonoBehaviour
{
    public List<WeaponBase>     weapons = new List<WeaponBase>();
    public GameObject           weaponParent;

    internal EntityAnimator     entityAnimator;

    private Collider            collider;

    internal WeaponBase         currentWeapon;

    /// <summary>
    /// Both health values start at 100 and are replaced at spawn, for example by
    /// BotController.Initialize.
    /// </summary>
    protected float             _maxHealth = 100f;
    internal float              MaxHealth
    {
        get
        {
            return _maxHealth;
        }
        set
        {
            _maxHealth = value;
        }
    }
    protected float             _currentHealth = 100f;

    internal float              CurrentHealth
    {
        get
        {
            return _currentHealth;
        }
        set
        {
            _currentHealth = value;
        }
    }

    public bool                 IsDead 
    {
        get
        {
            return _currentHealth <= 0f;
        }
    }

    protected virtual void Awake()
    {
        entityAnimator = GetComponentInChildren<EntityAnimator>();
        collider = GetComponent<Collider>();
    }

    protected virtual void Start()
    {
        
    }

    /// <summary>
    /// Health is not clamped at zero, so it can go negative, and every hit taken at zero or below
    /// runs the death branch again.
    /// </summary>
    public void TakeDamage(float damageTaken)
    {
        CurrentHealth -= damageTaken;
        if(_currentHealth <= 0)
        {
            collider.enabled = false;
            if(this is PlayerEntity)
            {
                HeroUI.Instance.deadScreen.SetActive(true);
                // A time scale of zero makes Time.deltaTime zero, which stops all frame-time-based
                // movement in the game, not just this entity's.
                Time.timeScale = 0f;

            }
        }
    }

    public void TakeHealing(float healingTaken)
    {
        CurrentHealth += healingTaken;
        // Clamps to the maximum: at 90 of 100, healing 25 gives 115, which is cut back to 100.
        // There is no dead check, so healing 30 at -10 gives 20 and IsDead turns false.
        if(CurrentHealth >= MaxHealth)
        {
            CurrentHealth = MaxHealth;
        }
    }

    internal virtual void AddWeapon(WeaponBase weapon, bool setAsCurrent = true)
    {
        weapons.Add(weapon);
        if(weapon.transform.parent != weaponParent)
        {
            weapon.transform.parent = weaponParent.transform;
        }

        weapon.transform.localPosition = weapon.weaponData.offset;

        if(setAsCurrent)
        {
            // The weapon just added is last in the list, so it becomes the active one.
            ChangeWeapon(weapons.Count - 1);
        }
    }

    /// <summary>
    /// Cancels any reload, deactivates every weapon and then activates only the weapon at index;
    /// an out-of-range index leaves no weapon active.
    /// </summary>
    internal virtual void ChangeWeapon(int index)
    {
        // With an empty list the loop below does nothing and the range check also fails, so the
        // method ends after logging two errors.
        if (weapons == null || weapons.Count == 0)
        {
            Debug.LogError("Tried to change weapon but Entity has no weapons");
        }
        foreach (WeaponBase weapon in weapons)
        {
            weapon.CancelReload();
            weapon.gameObject.SetActive(false);
        }

        if (index < 0 || index >= weapons.Count)
        {
            Debug.LogError("Tried to change weapon to index " + index + " but it is out of range");
            return;
        }

        currentWeapon = weapons[index];
        currentWeapon.gameObject.SetActive(true);
            

    }
}
