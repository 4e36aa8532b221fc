/*
 * Spawns the player prefab on start, links its controller back to this input, registers it as the
 * scene's player object and points the camera at it. Input callbacks pass movement, aim, interact
 * and start on as events, and track grab, jump and piss as held states. Each held button raises
 * its changed event only when its state flips. It also sets a one-frame flag that LateUpdate
 * clears, so the Down and Up properties hold only for the rest of that frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInput : MonoBehaviour
{
	public string playerName;
	public int playerID;
	public bool readyToPlay;

	PlayerController attachedPlayerController;
	public System.Action ActionPressed;
	public System.Action<Vector2> MovementInputChanged;
	public System.Action<Vector2> AimInputChanged;
	public System.Action StartButtonPressed;
	
	bool grabButtonJustChanged;
	internal bool grabState;
	internal bool GrabButtonDown => grabState == true && grabButtonJustChanged == true;
	internal bool GrabButtonUp => grabState == false && grabButtonJustChanged == true;
	public System.Action<bool> GrabChanged;
	
	bool jumpButtonJustChanged;
	internal bool jumpState;
	internal bool JumpButtonDown => jumpState == true && jumpButtonJustChanged == true;
	internal bool JumpButtonUp => jumpState == false && jumpButtonJustChanged == true;
	public System.Action<bool> JumpChanged;
	
	bool pissButtonJustChanged;
	internal bool pissState;
	internal bool PissButtonDown => pissState == true && pissButtonJustChanged == true;
	internal bool PissButtonUp => pissState == false && pissButtonJustChanged == true;
	public System.Action<bool> PissChanged;

	void Start()
	{
		CreateAttachedPlayerObject();
	}
	
	void CreateAttachedPlayerObject()
	{
		GameObject spawn =  Instantiate(GameManager.Instance.PlayerPrefab);
		if (spawn)
		{
			attachedPlayerController = spawn.GetComponent<PlayerController>();
			if (attachedPlayerController)
			{
				attachedPlayerController.playerInput = this;
			}

			ReferenceManager.Instance.playerObject = spawn;
			// Relies on the camera having already stored itself in ReferenceManager during its own
			// Start.
			ReferenceManager.Instance.gameCamera.SetCameraFollowTarget(spawn);
		}
	}
	
	void LateUpdate()
	{
		grabButtonJustChanged = false;
		jumpButtonJustChanged = false;
		pissButtonJustChanged = false;
	}

	void OnMove(InputValue value)
	{
		if (MovementInputChanged != null) MovementInputChanged.Invoke(value.Get<Vector2>());
	}
	void OnAim(InputValue value)
	{
		if (AimInputChanged != null) AimInputChanged.Invoke(value.Get<Vector2>());
	}
	void OnAimMouse(InputValue value)
	{
		// Mouse aim is capped at length 1, so (3, 4) becomes (0.6, 0.8) while (0.3, 0.4) passes
		// unchanged.
		if (AimInputChanged != null) AimInputChanged.Invoke(Vector2.ClampMagnitude(value.Get<Vector2>(), 1f));
	}
	void OnInteract(InputValue value)
	{
		if (ActionPressed != null) ActionPressed.Invoke();
	}
	void OnGrab(InputValue value)
	{
		if (grabState != value.isPressed)
		{
			if (GrabChanged != null) GrabChanged.Invoke(value.isPressed);
		}
		grabState = value.isPressed;
		// The flag is set on every callback, even one that repeats the current state.
		grabButtonJustChanged = true;
	}
	void OnJump(InputValue value)
	{
		if (value.isPressed)
		{
			// Each press toggles readiness, and releases leave it as it is.
			readyToPlay = !readyToPlay;
		}
		
		if (jumpState != value.isPressed)
		{
			if (JumpChanged != null) JumpChanged.Invoke(value.isPressed);
		}
		jumpState = value.isPressed;
		jumpButtonJustChanged = true;
	}
	void OnPiss(InputValue value)
	{
		if (pissState != value.isPressed)
		{
			if (PissChanged != null) PissChanged.Invoke(value.isPressed);
		}
		pissState = value.isPressed;
		pissButtonJustChanged = true;
	}
	void OnStart(InputValue value)
	{
		if (value.isPressed)
		{
			if (StartButtonPressed != null) StartButtonPressed.Invoke();
		}
	}
}
