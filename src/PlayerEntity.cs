/*
 * Lets a player entity switch to a random weapon or a random ability, where the ability is a
 * component added by class name and bound to its data. Weapon picks go through the base entity's
 * weapon list and ChangeWeapon. Ability picks come from the data manager's ability table. Both can
 * retry to avoid repeating the current choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerEntity : BaseEntity
{
	public AbilityBase currentAbility;
	internal PlayerController playerController { get; set; }
	
	protected override void Start()
	{
		base.Start();
		CreateStartWeapons();
	}

	void CreateStartWeapons()
	{
		if (weapons != null)
		{
			int amount = weapons.Count;
		}
	}

	public void ChangeCurrentAbility(AbilityData data)
	{
		if (currentAbility!=null)
		{
			// Unity removes the component only at the end of the frame, so the old and new
			// abilities briefly sit on the object together.
			Destroy(currentAbility);
		}
		
		currentAbility = gameObject.AddComponent(System.Type.GetType(data.AbilityClassName)) as AbilityBase;
		currentAbility.Initialize(data, this);
	}
	
	internal void SetRandomWeapon()
    {
	    int randomWeaponIndex = 0;
	    if (GameManager.Instance.DontRerollSameWeaponTwice)
	    {
		    // At most ten rolls are made; if each one lands on the current weapon, the last roll
		    // is used anyway.
		    for (int i = 0; i < 10; i++)
		    {
			    randomWeaponIndex = UnityEngine.Random.Range(0, weapons.Count);
			    if (weapons[randomWeaponIndex] != currentWeapon)
			    {
				    break;
			    }
		    }
	    }
	    else
	    {
		    randomWeaponIndex = UnityEngine.Random.Range(0, weapons.Count);
	    }
	    
	    ChangeWeapon(randomWeaponIndex);
    }
	internal void SetRandomAbility()
    {
        Dictionary<int, AbilityData> allDatas = DataManager.Instance.GetAbilityDatas();
        int abilityCount = allDatas.Keys.Count;
        
        int randomAbilityIndex = UnityEngine.Random.Range(0, abilityCount);
        if (GameManager.Instance.DontRerollSameAbilityTwice)
        {
	        for (int i = 0; i < 10; i++)
	        {
		        // Here the rolled number is looked up as a key, and if all ten rolls match the
		        // current ability, no change is made.
		        if (currentAbility == null || allDatas[randomAbilityIndex] != currentAbility.abilityData)
		        {
			        ChangeCurrentAbility(allDatas[randomAbilityIndex]);
			        break;
		        }
		        randomAbilityIndex = UnityEngine.Random.Range(0, abilityCount);
	        }
        }
        else
        {
	        // Walks the table in enumeration order and takes the entry at the rolled position.
	        int position = 0;
	        foreach (KeyValuePair<int, AbilityData> allData in allDatas)
	        {
		        if (position == randomAbilityIndex)
		        {
			        ChangeCurrentAbility(allData.Value);
			        break;
		        }
		        position++;
	        }
        }
    }
}
