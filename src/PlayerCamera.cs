using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follow camera. Each frame it rotates and moves by the settings for the current cameraStyle, then
/// applies any running shake, then drags the audio listener to its position.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
	public static PlayerCamera Instance;
	public CameraStyle cameraStyle;

	public Camera cameraBehaviour;
	public CameraSettingDictionary CameraSettingsDictionary;
	
	internal CameraSettings CurrentCameraSettings
	{
		get
		{
			// Returns null for a style with no entry. Callers skip the work for that frame.
			if (CameraSettingsDictionary.ContainsKey(cameraStyle))				
				return CameraSettingsDictionary[cameraStyle];				

			return null;
		}
	}

	internal bool freezeCamera;
	GameObject followTarget;
	Vector3? followPosition;

	string currentEffect = string.Empty;
	public ScreenShakeDictionary screenShakeDictionary;
	int currentFrame = 0;
	float originalfov = -1;
	ScreenShakeData currentShakeData;

	float fovScaleMultiplier = 1f;
	public float fovScalingAmount = 0.3f; //the fov is scaled by this amount based on the aspect ratio when it's below 0.75

	public float DistanceToTarget
	{
		get
		{
			if (followTarget)
			{
				return Vector3.Distance(transform.position, followTarget.transform.position);
			}
			return 0;
		}
	}

	AudioListener defaultListener;
	
	void Awake()
	{
		// The newest camera wins. Any earlier instance's whole GameObject is destroyed.
		if (Instance) Destroy(Instance.gameObject);
		Instance = this;

		CalculateFovScaleMultiplier();

		defaultListener = FindObjectOfType<AudioListener>();
	}

	void Start()
	{
		if (ReferenceManager.Instance != null && ReferenceManager.Instance.gameCamera == null)
		{
			ReferenceManager.Instance.gameCamera = this;
		}
	}

	void LateUpdate()
	{
		// No settings for the style means no movement, no shake and no listener sync this frame.
		if (CurrentCameraSettings == null) return;
		
		SetCameraRotation();

		if (CurrentCameraSettings.followStyle == CameraFollowStyle.KeepAllPlayersInView)
		{
			KeepAllTargetsInView();
		}
		else if (CurrentCameraSettings.followStyle == CameraFollowStyle.Dynamic)
		{
			CalculateDynamic();
		}
		else if (CurrentCameraSettings.followStyle == CameraFollowStyle.Default)
		{
			MoveCameraWithSettings();
		}

		RunScreenShakes();

		if (defaultListener != null)
		{
			// A scene-wide listener is moved to the camera rather than parented to it, and
			// OnDestroy returns it to the origin.
			defaultListener.transform.position = transform.position;
		}
	}

	private void OnDestroy()
	{
		if (defaultListener != null)
		{
			defaultListener.transform.position = Vector3.zero;
		}
	}

	void CalculateFovScaleMultiplier()
	{
		//calculate the aspect ratio scale multiplier for the fov
		//there is probably more elegant ways to do this but its few steps away from default camera code
		
		//default screen landscape ratio is around 0.56 [for phone] up to 0.8 [for tablet] from testing
		//we will scale values from 0.75, where we want the fov scaling to start
		float thresholdToScale = 0.75f;

		// Width over height, so this is below 1 only in portrait. Example: 720x1280 gives 0.5625.
		float screenScale = (float)Screen.width / Screen.height;
		fovScaleMultiplier = 1f; //we scale only fov [i.e. hor in app]

		if(screenScale < thresholdToScale)
		{
			// Example with the default amount 0.3: 0.5625 / 0.75 = 0.75, so the multiplier is 1 +
			// (1 - 0.75) * 0.3 = 1.075. Narrower screens widen more, up to 1.3, and the multiplier
			// nears 1 as the ratio nears the threshold.
			fovScaleMultiplier = 1 + ((1 - screenScale / thresholdToScale) * fovScalingAmount);
		}
	}

	internal void SetCurrentCameraSchemeDefaultPosition(Vector3? defaultPos)
	{
		if (CurrentCameraSettings != null)
		{
			CurrentCameraSettings.defaultPosition = defaultPos;
		}
	}

	[ContextMenu("Reset Camera to settings")]
	public void ResetCameraPosition()
	{
		if (CurrentCameraSettings != null && CurrentCameraSettings.defaultPosition != null)
		{
			transform.position = (Vector3)CurrentCameraSettings.defaultPosition + CurrentCameraSettings.currentOffsetFromTarget;
		}
		else if(CurrentCameraSettings != null && CurrentCameraSettings.followStyle == CameraFollowStyle.KeepAllPlayersInView)
		{
			Bounds fakeBounds = new Bounds();
			List<Vector3> allTargets = new List<Vector3>();
			
			allTargets.Add(ReferenceManager.Instance.playerObject.transform.position);
			Vector3 middlePoint = PositionUtils.GetMiddlePointOfTargets(allTargets);

			// A default Bounds has zero size, so distance is 0 and the zoom takes minZoomSettings.
			float distance = fakeBounds.size.z;
			SetZoomLevelForSettings(distance);
			middlePoint += CurrentCameraSettings.currentOffsetFromTarget;
			transform.position = middlePoint;
		}
	}

	internal void SetCameraFollowTarget(GameObject target)
	{
		followTarget = target;
		followPosition = null;
	}

	//Setting camera to basic settings at the start
	internal void SetBasicSettings(bool useSide1Dict = true)
	{
		if (CurrentCameraSettings != null)
		{
			CurrentCameraSettings.currentOffsetFromTarget = CurrentCameraSettings.offsetFromTarget;

			if (cameraBehaviour != null)
			{
				cameraBehaviour.fieldOfView = CurrentCameraSettings.fieldOfView * fovScaleMultiplier;
			}

			//snap camera's initial rotation to it's default rotation
			transform.rotation = Quaternion.Euler(CurrentCameraSettings.cameraDefaultRotation);

			//snap camera to position that' it's supposed to be at
			transform.position = CurrentCameraSettings.keepThingsInViewSettings.maxZoomSettings - (transform.forward * 25);
		}
		// Does nothing if the style is already Default. The FOV set above then stays, and the snap
		// below uses whatever settings Default has.
		ChangeCameraStyle(CameraStyle.Default);

		SnapWithCurrentSettings();
	}
	
	internal void ChangeCameraStyle(CameraStyle styleToUse, bool snapToSettings = false)
	{
		// Returning early means a repeated call also skips the FOV update and the snap.
		if (cameraStyle == styleToUse)
		{
			return;
		}
		
		cameraStyle = styleToUse;

		if (CurrentCameraSettings != null && cameraBehaviour != null)
		{
			// A shake ends at the new style's FOV.
			originalfov = cameraBehaviour.fieldOfView = CurrentCameraSettings.fieldOfView * fovScaleMultiplier;
		}

		if (snapToSettings)
		{
			SnapWithCurrentSettings();
		}
	}
	
	internal void SnapWithCurrentSettings()
	{
		if (CurrentCameraSettings == null) return;
		
		if (CurrentCameraSettings.followStyle == CameraFollowStyle.KeepAllPlayersInView)
		{
			KeepAllTargetsInView(forceToFinalPosition:true);
		}
		else if (CurrentCameraSettings.followStyle == CameraFollowStyle.Dynamic)
		{
			CalculateDynamic(forceToFinalPosition:true);
		}
		else
		{
			MoveCameraWithSettings(true);
		}
		
		SetCameraRotation(true);
	}

	void KeepAllTargetsInView(bool forceToFinalPosition = false)
	{
		List<Vector3> allTargets = new List<Vector3>();
		Bounds fakeBounds = new Bounds();
		allTargets.Add(ReferenceManager.Instance.playerObject.transform.position);
		// Always false, since one target has just been added.
		if (allTargets.Count == 0) return;
		
		// Size is zero here, so distance is 0 and heightZoomMultiplier stays 0 unless the
		// threshold is negative.
		float distance = fakeBounds.size.z;
		float yOffset = fakeBounds.size.y / 2;
		float heightZoomMultiplier = 0;
		if (yOffset > CurrentCameraSettings.keepThingsInViewSettings.thresholdFromYToZoomout)
		{
			heightZoomMultiplier = Mathf.InverseLerp(CurrentCameraSettings.keepThingsInViewSettings.thresholdFromYToZoomout, CurrentCameraSettings.keepThingsInViewSettings.thresholdFromYToZoomoutMax, yOffset);
		}
		
		SetZoomLevelForSettings(distance, heightZoomMultiplier);
		MoveCameraPosition(PositionUtils.GetMiddlePointOfTargets(allTargets), forceToFinalPosition);
	}

	void CalculateDynamic(bool forceToFinalPosition = false)
	{
	}
	
	//if player is minimized on keep player in view, you want the camera to follow the one that's at the bottom of the world
	Vector3 GetLowestTargetPositionForCamera(List<Vector3> targets)
	{
		if (targets == null || targets.Count == 0)
		{
			return Vector3.zero;
		}

		Vector3 currentTarget = targets[0];
		// The current settings come from this dictionary whenever they are non-null, so the
		// lowest-Z branch is the one that normally runs.
		if (CameraSettingsDictionary.ContainsValue(CurrentCameraSettings))
		{
			//we need to find the player that's going the further back based on player's Z axis
			foreach (Vector3 target in targets)
			{
				if (target.z < currentTarget.z)
				{
					currentTarget = target;
				}
			}
		}
		else
		{
			//find the player furthest on the field
			foreach (Vector3 target in targets)
			{
				if (target.z > currentTarget.z)
				{
					currentTarget = target;
				}
			}
		}

		return currentTarget;
	}

	void MoveCameraWithSettings(bool forceToFinalPosition = false)
	{
		if (freezeCamera || CurrentCameraSettings == null) return;
		
		//we didnt want the camera offset while game was in warmup to influence where the camera was pointing: so this is silly but [we ensure camera is atop the player]
		CurrentCameraSettings.currentOffsetFromTarget = CurrentCameraSettings.offsetFromTarget;

		Vector3 targetPos = new Vector3();

		if (followTarget)
		{
			targetPos = followTarget.transform.position;
		}
		else if (followPosition != null)
		{
			targetPos = (Vector3) followPosition;
		}
		else
		{
			return;
		}
		
		MoveCameraPosition(targetPos, forceToFinalPosition);
	}

	void MoveCameraPosition(Vector3 followTargetPos, bool forceToFinalPosition = false, bool dynamicSpeed = false)
	{
		if (freezeCamera) return;
		// Locked axes keep the camera's own coordinate, so the offset has no effect on those axes.
		followTargetPos = followTargetPos + CurrentCameraSettings.currentOffsetFromTarget;
		if (CurrentCameraSettings.lockedXAxis)
		{
			followTargetPos.x = transform.position.x;
		}
		if (CurrentCameraSettings.lockedYAxis)
		{
			followTargetPos.y = transform.position.y;
		}
		if (CurrentCameraSettings.lockedZAxis)
		{
			followTargetPos.z = transform.position.z;
		}
		
		//move camera to new position based on targets and offset
		//-1 max speed means that camera will just snap to its target and won't interpolate towards it
		if (CurrentCameraSettings.maximumSpeedPerSecond > 0 && !forceToFinalPosition)
		{
			if (dynamicSpeed)
			{
				// Both multipliers start at 0 and are only ever read, so this branch never runs.
				if (_ballZoomMultiplier > 0 || _landingAreaZoomMultiplier > 0)
				{
					if (_zoomAddon < 30)
						_zoomAddon += 40 * Time.deltaTime;
					_lastZoomAddTime = Time.time;
				}
				transform.position = Vector3.MoveTowards(transform.position, followTargetPos, CurrentCameraSettings.keepThingsInViewSettings.dynamicMoveSpeed * Time.deltaTime);
			}
			else
			{
				if (_ballZoomMultiplier > 0 || _landingAreaZoomMultiplier > 0)
				{
					if (_zoomAddon < 30)
						_zoomAddon += 40 * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, followTargetPos, CurrentCameraSettings.maximumSpeedPerSecond * Time.deltaTime * _ballZoomSpeed);
					_lastZoomAddTime = Time.time;
				}
				else
				{
					transform.position = Vector3.MoveTowards(transform.position, followTargetPos, CurrentCameraSettings.maximumSpeedPerSecond * Time.deltaTime);
				}
			}
			// Never true while both multipliers stay at 0, so _zoomAddon stays 0.
			if (_ballZoomMultiplier < 0 && _landingAreaZoomMultiplier < 0 && Time.time - _lastZoomAddTime > 1.0f)
			{
				_zoomAddon -= 40 * Time.deltaTime;
				if (_zoomAddon < 0)
					_zoomAddon = 0;
			}
		}
		else
		{
			transform.position = followTargetPos;
		}
	}

	bool _activateSwingPositioning;
	float _ballOverTime;
	float _ballZoomMultiplier = 0;
	float _landingAreaZoomMultiplier = 0;
	float _ballZoomSpeed = 69;
	float _zoomAddon;
	float _lastZoomAddon;
	float _lastZoomAddTime;
	bool fovFXrunning;

	IEnumerator FovFX(float fovLerpValue)
	{
		fovFXrunning = true;
		// Example: original 60, lerp value 1, scale 3 gives a target of 60 - 3 - 1 = 56 and a
		// return speed of 4 per frame times 0.5.
		float targetFov = originalfov - (fovLerpValue * CurrentCameraSettings.dynamicFovScale) - 1;
		float speed = Mathf.Abs(targetFov - originalfov);
		while (Mathf.Abs(cameraBehaviour.fieldOfView - targetFov) > 0.1f)
		{
			cameraBehaviour.fieldOfView = Mathf.MoveTowards(cameraBehaviour.fieldOfView, targetFov, Time.deltaTime * CurrentCameraSettings.dynamicFovChangeSpeed);
			float difference = Mathf.Lerp(targetFov, cameraBehaviour.fieldOfView, Time.deltaTime * CurrentCameraSettings.dynamicFovChangeSpeed) - targetFov;
			cameraBehaviour.fieldOfView -= difference;
			cameraBehaviour.transform.position += -cameraBehaviour.transform.forward * difference * (CurrentCameraSettings.dynamicFovScale);
			yield return null;
		}
		while (Mathf.Abs(cameraBehaviour.fieldOfView - originalfov) > 0.1f)
		{
			// The step here is per frame, not scaled by deltaTime.
			cameraBehaviour.fieldOfView = Mathf.MoveTowards(cameraBehaviour.fieldOfView, originalfov, speed * 0.5f);
			yield return null;
		}
		cameraBehaviour.fieldOfView = originalfov;
		fovFXrunning = false;
	}

	void SetZoomLevelForSettings(float distance, float yOffset = 0)
	{
		if (CurrentCameraSettings != null)
		{
			// Normalised between min and max distance and clamped to 0..1. Example: min 10, max
			// 30, distance 20 gives 0.5.
			float arenaZoomSetting = Mathf.InverseLerp(CurrentCameraSettings.keepThingsInViewSettings.minDistance, CurrentCameraSettings.keepThingsInViewSettings.maxDistance, distance);
			
			CurrentCameraSettings.currentOffsetFromTarget = Vector3.Lerp(CurrentCameraSettings.keepThingsInViewSettings.minZoomSettings, CurrentCameraSettings.keepThingsInViewSettings.maxZoomSettings, arenaZoomSetting);
			if (yOffset > 0)
			{
				// yOffset is a 0..1 weight here, not a distance.
				CurrentCameraSettings.currentOffsetFromTarget += Vector3.Lerp(Vector3.zero, CurrentCameraSettings.keepThingsInViewSettings.maxHeightZoomAddition, yOffset);
			}
		}
	}

	//if we want camera to rotate towards a certain place, then we need to set rotation coordinates to the camera based on what it's following
	void SetCameraRotation(bool snapToRotation = false)
	{
		// With dynamic rotation on, neither branch runs and the rotation is left as it is.
		if (snapToRotation && CurrentCameraSettings.useDynamicRotation == false)
		{
			transform.rotation = Quaternion.Euler(CurrentCameraSettings.cameraDefaultRotation);
			return;
		}
		
		if (CurrentCameraSettings.useDynamicRotation == false)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(CurrentCameraSettings.cameraDefaultRotation), Time.deltaTime * CurrentCameraSettings.rotationChangeSpeed);
		}
	}

	public void StartScreenShake(string effectName)
	{
			//find original fov inconsistently breaks 
			if (originalfov == -1 && cameraBehaviour)
			{
				originalfov = cameraBehaviour.fieldOfView;
			}

			if (originalfov < 0)
			{
				return;
			}

			// A new shake is ignored while one is running. Names not in the dictionary are ignored
			// too.
			if (currentEffect != string.Empty)
			{
				return;
			}

			if (screenShakeDictionary.ContainsKey(effectName))
			{
				currentShakeData = screenShakeDictionary[effectName];
				currentEffect = effectName;
				currentFrame = 0;
			}
	}
	void RunScreenShakes()
	{
		if (currentEffect == string.Empty || currentShakeData == null) return;
		if (currentShakeData.frameData == null) return;
		
		//running the frame...
		if (currentShakeData.frameData.Count > currentFrame)
		{
			ShakeFrameData currentFrameData = currentShakeData.frameData[currentFrame];

			if (cameraBehaviour && currentFrameData != null)
			{
				//effect doesn't have a fov listed i.e. its value is 0: we ignore it
				if (currentFrameData.fov != 0)
				{
					cameraBehaviour.fieldOfView = currentFrameData.fov * fovScaleMultiplier;
				}
				if(currentFrameData.zPos != 0)
				{
					// Pushes along the view axis, scaled by shakeScale. Normal following pulls the
					// camera back on later frames.
					transform.position += cameraBehaviour.transform.forward * (currentFrameData.zPos * currentShakeData.shakeScale);
				}
			}
			currentFrame++;
		}
		else //end shake
		{
			EndScreenShake();
		}
	}

	private void EndScreenShake()
	{
		if (cameraBehaviour)
		{
			cameraBehaviour.fieldOfView = originalfov;
		}
		currentFrame = 0;
		currentEffect = string.Empty;
		currentShakeData = null;
	}

	float lastFovMultiplierAmount = 1;
}

[System.Serializable]
public class CameraSettingDictionary : RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase<CameraStyle,  CameraSettings>
{
	
}
[System.Serializable]
public class CameraSettings
{
	public CameraFollowStyle followStyle = CameraFollowStyle.KeepAllPlayersInView;

	[Header("General settings for any follow style.")]
	public bool lockedXAxis;
	public bool lockedYAxis;
	public bool lockedZAxis;
	public float maximumSpeedPerSecond;
	public float rotationChangeSpeed = 1;
	public Vector3 cameraDefaultRotation;
	public float fieldOfView = 60;
	public float dynamicFovChangeSpeed = 5f;
	public float dynamicFovScale = 3;
	public bool useDynamicFov;
	public bool useDynamicRotation;
	
	[Header("Settings only for when following the player")]
	public Vector3 offsetFromTarget;

	[Header("Settings for Dynamic / keeping targets in view")]
	public KeepThingsInViewSettings keepThingsInViewSettings;
	
	internal Vector3? defaultPosition = null;
	internal Vector3 currentOffsetFromTarget;
}

[System.Serializable]
public class KeepThingsInViewSettings
{
	public Vector3 minZoomSettings;
	public Vector3 maxZoomSettings;
	public Vector3 maxHeightZoomAddition;

	public float thresholdFromYToZoomout = 2.2f;
	public float thresholdFromYToZoomoutMax = 3.5f;

	public float minDistance;
	public float maxDistance;
	[Header("How much camera moves extra to sides on players swing turn")]
	public float dynamicExaggeration = 1;
	[Header("Faster speeds on players swing turn")]
	public float dynamicRotationSpeed = 8;
	public float dynamicMoveSpeed = 8;
	public float dynamicRotationMaxAngle = 35;
	public float timeToFollowBallAfterBallEnd = 1;
}

[System.Serializable]
public class ScreenShakeDictionary : RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase<string,  ScreenShakeData>
{
	
}

[System.Serializable]
public class ShakeFrameData
{
	/// <summary>
	/// Both fields treat 0 as "leave unchanged". FOV defaults to 60, so a new frame sets the FOV
	/// unless it is cleared to 0.
	/// </summary>
	public float zPos = 0;
	public float fov = 60;
}

[System.Serializable]
public class ScreenShakeData
{
	public float shakeScale = 1;
	public List<ShakeFrameData> frameData = new List<ShakeFrameData>();
}
