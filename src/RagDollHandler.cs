/*
 * Turns a bot's animated body into physics once enabled. Awake gathers the child rigidbodies and
 * makes them kinematic, and OnEnable requests a push along the line to the player. The next
 * FixedUpdate then disables the Animator, frees the bodies and applies one impulse to each. After
 * ragdollAliveTime, DestroyMe removes the bot's controller and drops its entity from the active
 * enemies list; disabling cancels that timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollHandler : MonoBehaviour
{
	private Animator _animator;
	private List<Collider> _colliders = new List<Collider>();
	private List<Rigidbody> _rigidbodies = new List<Rigidbody>();
	protected List<Transform> _transforms = new List<Transform>();
	private bool _ragdollEnable = false;
	private Vector3 _direction = new Vector3(1f, 0f, 0f);
	private float _ragdollForce = 15f;

	/// <summary>
	/// While true, the impulse is reapplied on every physics step, since FixedUpdate clears only
	/// _ragdollEnable.
	/// </summary>
	public bool RAGDOLL = false;

	void Awake()
	{
		_animator = GetComponent<Animator>();

		// collider
		_colliders = new List<Collider>();
		foreach(Collider col in GetComponentsInChildren<UnityEngine.Collider>())
		{
			_colliders.Add(col);
		}

		// rigidbody
		_rigidbodies = new List<Rigidbody>();
		foreach(Rigidbody rig in GetComponentsInChildren<UnityEngine.Rigidbody>())
		{
			_rigidbodies.Add(rig);
			rig.isKinematic = true;
		}

		// transform
		_transforms = new List<Transform>();
		foreach(Rigidbody rig in _rigidbodies)
		{
			_transforms.Add(rig.transform);
		}
	}
	
	private void OnEnable()
	{
		// Without a player no push is requested, but the cleanup timer is still scheduled.
		if(ReferenceManager.Instance && ReferenceManager.Instance.playerEntity)
		{
			// turn off the rigidbodies so we can animate
			foreach(Rigidbody rig in _rigidbodies)
			{
				rig.isKinematic = true;
			}

			// Ragdoll away
			float force = 15f;

			// Ragdoll relative to the player
			StartRagdolling(ReferenceManager.Instance.playerEntity.transform.position - this.transform.position, force);
		}

		// cleanup stuff
		Invoke("DestroyMe", ReferenceManager.Instance.ragdollAliveTime);
	}

	internal void StartRagdolling(Vector3 direction, float force = 15f)
	{
		_ragdollForce = force;
		_direction = direction;
		_ragdollEnable = true;
	}

	void FixedUpdate()
	{
		if(_ragdollEnable || RAGDOLL == true) 
		{
			Vector3 direction = _direction;
			direction.Normalize();
			// OnEnable passes a vector from this body toward the player, so negating it pushes the
			// body away from the player.
			direction = -direction;
			
			float force = _ragdollForce;
			
			// turn off animator
			if(_animator != null)
			{
				_animator.enabled = false;
			}
			
			// turn off kinematics
			foreach(Rigidbody rig in _rigidbodies)
			{
				rig.isKinematic = false;
				// Clearing velocities first means each body's launch comes from the impulse alone.
				rig.velocity = Vector3.zero;
				rig.angularVelocity = Vector3.zero;
				
			}
			
			// add a force to each rigidbody
			foreach(Rigidbody rig in _rigidbodies)
			{
				rig.AddForce(direction * force, ForceMode.Impulse);
			}
			_ragdollEnable = false;
		}
	}

	void OnDisable()
	{
		CancelInvoke("DestroyMe");
	}

	void DestroyMe()
	{
		// Remove the bot controller
		BotController bot = transform.root.GetComponent<BotController>();

		// Remove from active enemies list
		if(bot)
		{
			GameManager.Instance.activeEnemies.Remove(bot.MyEntity);
	    	Destroy(bot);
		}
	}
}
