/*
 * Moves, turns and fires the player character from input. Awake links the PlayerEntity back to
 * this controller. Start subscribes to movement events from playerInput, which must be assigned by
 * then, and gives the entity its start weapons; the last one added ends up current. Each frame,
 * Update turns the mouse position into a floor point, moves, faces that point, fires or uses the
 * ability while the mouse buttons are held, and pins the height to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerController : MonoBehaviour
{
    internal CharacterController    characterController;
    private Vector2                 currentMovement;
    private Vector3                 currentLookAt;
    internal PlayerInput            playerInput { get; set; }

    internal float                  movementSpeed = 5f;
    internal float                  originalSpeed = 5f;

    public List<WeaponData>         startWeapons;
    internal PlayerEntity           playerEntity { get; set; }

    private void Awake()
    {
        characterController = GetComponent<CharacterController>();
        playerEntity = GetComponent<PlayerEntity>();
        if(playerEntity != null)
        {
            playerEntity.playerController = this;
        }
        else
        {
            Debug.LogError("PlayerEntity is null in PlayerController");
        }
    }
    private void Start()
    {
        playerInput.MovementInputChanged += SetCurrentMovementFromInput;

        if(startWeapons != null && startWeapons.Count > 0)
        {
            

            foreach(WeaponData weaponData in startWeapons)
            {
                GameObject instantiatedWeapon = Instantiate(weaponData.prefab,playerEntity.weaponParent.transform);
                WeaponBase weapon   = instantiatedWeapon.GetComponent<WeaponBase>();
                weapon.Initialize(playerEntity,weaponData);

                playerEntity.AddWeapon(weapon);

            }
            
        }

    }

    void Update()
    {
        UpdateLookAtPosition();

        Move();

        Rotate();

        Shoot();

        UseAbility();

        ForceGround();
    }

    private void ForceGround()
    {
        // Runs after Move, so any change of height from the CharacterController is undone every
        // frame.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
    private void Rotate()
    {
        transform.LookAt(currentLookAt);

        // Only pitch is zeroed, so the player does not tilt toward a higher or lower look point.
        var angles = transform.eulerAngles;
        angles.x = 0;

        transform.eulerAngles = angles;
    }

    private void Move()
    {
        // Input is negated on both axes and mapped to X and Z. After the 45-degree turn, input
        // (1,0) becomes (0.71,0.71) and moves by (-0.71,0,-0.71) times speed and frame time.
        Vector3 movement = new Vector3(-currentMovement.x, 0f, -currentMovement.y) * Time.deltaTime * movementSpeed;

        characterController.Move(movement);
    }

    private void SetCurrentMovementFromInput(Vector2 movement)
    {
        // Rotates the input vector 45 degrees counterclockwise in its own plane before it is
        // stored.
        movement = Quaternion.Euler(0, 0, 45f) * movement;

        currentMovement = movement;
    }

    private void Shoot()
    {
        if (Input.GetKey(KeyCode.Mouse0))
        {
            TryFireWeapon();
        }
    }

    private void UseAbility()
    {
        if(Input.GetKey(KeyCode.Mouse1))
        {
            TryUseAbility();
        }
    }
    private void TryFireWeapon()
    {
        playerEntity.currentWeapon.Shoot();
    }

    private void UpdateLookAtPosition()
    {
        // The ray can hit only objects on the Floor or Border layers.
        int mask = 1 << LayerMask.NameToLayer("Floor") | 1 << LayerMask.NameToLayer("Border");
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, mask))
        {
            // A hit on the Border layer leaves the previous look point unchanged; only Floor hits
            // update it.
            if((1 << LayerMask.NameToLayer("Border") &  1 << hit.transform.gameObject.layer) == 1 << hit.transform.gameObject.layer)
            {
                return;
            }
            else
            {
                currentLookAt = hit.point;
            }
            
        }
    }

    private void TryUseAbility()
    {
        if(playerEntity.currentAbility == null)
        {
            return;
        }
        playerEntity.currentAbility.UseAbility(currentLookAt);
    }


}
