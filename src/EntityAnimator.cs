using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drives Animator parameters from how the entity moved since last frame and marks death on sprite
/// entities.
/// </summary>
public class EntityAnimator : MonoBehaviour
{
	// entity
	BaseEntity _myEntity;
	SpriteRenderer spriteRenderer;
	internal RagdollHandler ragdollHandler;

	// movement
	internal Animator _animator;
	Vector3 _currentMovement;
	Vector3 _lastMovement;
	Vector3 _currentForward;
	Vector3 _lastForward;
	float newStrafe;
	float newForward;
	
	// weapon
	float _timeAtLastShot;

	// hash
	protected int FORWARD;
	protected int STRAFE;
	protected int ISMOVING;
	protected int ISFIRING;

	bool died;

	void Start()
	{
		// entity
		_myEntity = transform.GetComponentInParent<BaseEntity>();
		// Falls back to the root object when no BaseEntity is found among the parents.
		if(_myEntity == null)
			_myEntity = transform.root.GetComponent<BaseEntity>();
		spriteRenderer = GetComponent<SpriteRenderer>();

		// movement
		_animator = GetComponent<Animator>();

		// don't bother with ragdoll if it's the player
		if(!(_myEntity is PlayerEntity))
		{
			// ragdoll
			ragdollHandler = gameObject.AddComponent<RagdollHandler>();
			// RagdollHandler does its work in OnEnable, so it is added disabled until it is
			// needed.
			ragdollHandler.enabled = false;
		}

		InitHashIDs();
	}

	protected virtual void InitHashIDs()
	{
		// Get the hash value for all these things
		FORWARD = Animator.StringToHash("Forward");
		STRAFE = Animator.StringToHash("Strafe");
		ISMOVING = Animator.StringToHash("IsMoving");
		ISFIRING = Animator.StringToHash("IsFiring");
	}

	void Update()
	{
		// Update movement
		CalculateMovement();

		// Die?
		if(_myEntity != null && !died && _myEntity.IsDead)
		{
			// The flag keeps the red tint and one unit drop from repeating every frame.
			died = true;
			if(spriteRenderer)
			{
				spriteRenderer.color = Color.red;
				transform.localPosition += Vector3.down;
			}
		}
	}

	protected virtual void CalculateMovement()
	{
		// Prevent movement if there is no entity
		if(_myEntity == null)
			return;

		// Update movement
		// current forward
		_currentForward = _myEntity.transform.forward;

		// current movement direction from the last position
		_currentMovement = _myEntity.transform.position - _lastMovement;
		// Position plus the unit movement direction, flattened to the entity's own height, so
		// local x reads as strafe and z as forward. With no movement the normalized vector is zero
		// and both come out near zero.
		Vector3 b = _myEntity.transform.position + Vector3.Normalize(_currentMovement);
		// convert to local space position
		_currentMovement = _myEntity.transform.InverseTransformPoint(b.x, _myEntity.transform.position.y,	b.z);

		// update parameter
		if(_animator)
		{
			// smooth the parameter
			newStrafe = Mathf.MoveTowards(_currentMovement.x, 0, Time.deltaTime);
			// Each value is pulled toward zero by up to deltaTime before it is used.
			newForward = Mathf.MoveTowards(_currentMovement.z, 0, Time.deltaTime);
			
			// Strafing not currently supported for bots
			// only update forward value on the player, not bots
			if( _myEntity is PlayerEntity)
			{
				_animator.SetFloat(FORWARD, newForward);
				_animator.SetFloat(STRAFE, newStrafe);
			}

			// update move state
			_animator.SetBool(ISMOVING, GetIsMoving(newStrafe, newForward));
		}

		// refresh data for new frame
		_lastForward = _currentForward;
		_lastMovement = _myEntity.transform.position;
	}

	protected virtual bool GetIsMoving(float strafe, float forward)
	{
		// isMoving
		if(Mathf.Abs(strafe) > 0.1f || Mathf.Abs(forward) > 0.1f)
		{
			return true;
		}
		return false;
	}

	public void SetIsFiring()
	{
		// update animation
		if(_animator)
		{
			// The shot time and trigger are set only when an Animator exists.
			_timeAtLastShot = Time.time;
			_animator.SetTrigger(ISFIRING);
		}
	}
	
	public void SetReloadingState(bool state)
	{
	}
}
