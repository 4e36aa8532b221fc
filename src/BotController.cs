/*
 * Drives an enemy toward a target with a NavMeshAgent and fires its single weapon when the target
 * is in range. Initialize must run before Update does anything: it registers the EnemyEntity with
 * GameManager, scales health and speed by the difficulty multiplier and arms the entity. Each
 * frame, Update switches a dead bot to ragdoll, chases the player object and shoots inside weapon
 * range. A bot with a melee weapon holds still while a swing is in progress.
 */
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
    internal EnemyEntity        MyEntity;

    private NavMeshAgent        _navMeshAgent;

    private float               originalSpeed;


    private bool                isInitialized;

    internal GameObject         currentTarget;
    internal void Initialize(EnemyData data)
    {
        MyEntity    = GetComponentInChildren<EnemyEntity>();

        GameManager.Instance.activeEnemies.Add(MyEntity);

        _navMeshAgent = GetComponent<NavMeshAgent>();

        MyEntity.myBot = this;
        
        // Difficulty scales both stats: health 50 at multiplier 1.5 gives 75, and current health
        // starts full.
        MyEntity.MaxHealth = (data.entityStats.health) * GameManager.Instance.difficultyMultiplier;
        MyEntity.CurrentHealth = MyEntity.MaxHealth;



        // The weapon is created under the bot's own transform, and AddWeapon then moves it under
        // the entity's weaponParent.
        GameObject instantiatedWeapon = Instantiate(data.weaponData.prefab,transform);
        WeaponBase weapon   = instantiatedWeapon.GetComponent<WeaponBase>();
        weapon.Initialize(MyEntity,data.weaponData);

        MyEntity.AddWeapon(weapon);

        _navMeshAgent.speed = (data.entityStats.speed)  * GameManager.Instance.difficultyMultiplier;

        originalSpeed = _navMeshAgent.speed;

        // The agent stops at the weapon's range, so it halts where it can already fire.
        _navMeshAgent.stoppingDistance = weapon.weaponData.range;
        isInitialized = true;
    }

    void Update()
    {
        if(!isInitialized)
        {
            return;
        }
        // A dead bot swaps animation for the ragdoll and disables its agent, and this repeats
        // every frame.
        if(MyEntity.IsDead)
        {
            MyEntity.entityAnimator._animator.enabled = false;
            MyEntity.entityAnimator.ragdollHandler.enabled = true;
            _navMeshAgent.enabled = false;
            return;
        }
        // With no target, the player object is taken, and the chase toward it starts on the next
        // frame.
        if(currentTarget == null)
        {
            currentTarget = ReferenceManager.Instance.playerObject;
        }
        else
        {
            if(_navMeshAgent.isOnNavMesh)
            {
                _navMeshAgent.SetDestination(currentTarget.transform.position);
            }
        }

        if(currentTarget == null)
        {
            return;
        }


        float distanceToTarget = Vector3.Distance(transform.position, currentTarget.transform.position);

        float weaponRange = MyEntity.currentWeapon.weaponData.range;
        // Charge weapons fire from farther out: range 2 with a charge factor of 3 fires inside 6
        // units.
        if(MyEntity.currentWeapon is MeleeChargeWeapon)
        {
            weaponRange *= ReferenceManager.Instance.enemyChargeRange;
        }
        if (distanceToTarget < weaponRange)
        {
            MyEntity.currentWeapon.Shoot();
        }

        if(MyEntity.currentWeapon is MeleeWeapon meleeWeapon)
        {
            if(!meleeWeapon.isMeleeing)
            {
                _navMeshAgent.speed = originalSpeed;
                if(meleeWeapon is MeleeChargeWeapon)
                {

                    transform.LookAt(currentTarget.transform);
                    transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
                }
                else
                {
                    transform.LookAt(currentTarget.transform);
                    transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
                }
            }
            else
            {
                // While a swing runs, the agent stands still, and the return skips turning toward
                // the target.
                _navMeshAgent.speed = 0f;
                return;
            }
        }
        else
        {
            // Non-melee bots face the target fully, including pitch.
            transform.LookAt(currentTarget.transform);
        }



        

    }
}
