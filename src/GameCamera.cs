/*
 * Camera that follows the player. Start records the scene pose, snaps to an offset from the player
 * after one frame and sets started after another. From then on, LateUpdate smooths toward the
 * player offset and blends from the recorded pose into that follow pose over flyOverDuration
 * seconds. Each LateUpdate, started or not, also refreshes the static cameraTargetXZAngle and the
 * frustum planes that IsVisible(Bounds) tests against.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : BaseCamera
{
	private Vector3 startPosition;
	private Quaternion startRotation;
	private float startTime;
	private bool started;

	private Vector3SDInterpolator position = new Vector3SDInterpolator(0.5f);
	/// <summary>
	/// Same 0.5 passed to the interpolator above; ResetSmoothTime writes it back after
	/// SetSmoothTime changes it.
	/// </summary>
	private float originalSmoothTime = 0.5f;

	public float flyOverDuration = 5f;
	public float interpolationSpeed = 0.5f;
	public float directionAimOffset = 2.5f;
	public float angle = 45;
	public float waitTimeSeconds = 0.5f;

	IEnumerator Start()
	{
		startTime = Time.time;
		startPosition = cachedTransform.position;
		startRotation = cachedTransform.rotation;
		
		yield return new WaitForEndOfFrame();
		cachedTransform.position = GetPlayerOffset();
		cachedTransform.rotation = AimPlayer(cachedTransform.position);
		
		yield return new WaitForEndOfFrame();
		started = true;
	}
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		if(started)
		{
			position.SetTargetValue(GetPlayerOffset(), interpolationSpeed);
			position.Update();

			Vector3 positionToGo = position.value;
			
			Quaternion rotationToGo = AimPlayer(positionToGo);
			// Example: with flyOverDuration 5, 2.5 seconds after Start this is 0.5 and SmoothStep
			// gives 0.5, halfway; from 5 seconds on SmoothStep clamps to 1, leaving only the
			// follow pose.
			float timeOffset = (Time.time - startTime) / flyOverDuration;
			cachedTransform.position = Vector3.Lerp(startPosition, positionToGo, Mathf.SmoothStep(0f, 1f, timeOffset));
			cachedTransform.rotation = Quaternion.Slerp(startRotation, rotationToGo, Mathf.SmoothStep(0f, 1f, timeOffset));
		}

		GameCamera.cameraTargetXZAngle = DorveroTools.GetAngleXZ (cachedTransform.position, position.value);

		this.frustumPlanes = GeometryUtility.CalculateFrustumPlanes(this.cachedCamera);
	}

	private Vector3 GetPlayerOffset()
	{
		SphereVector sv = new SphereVector(5, 5, angle);
		// TransformPoint of a zero vector is just the player's world position.
		return GameManager.player.cachedTransform.TransformPoint(Vector3.forward * 0) + sv;
	}
	
	private Quaternion AimPlayer(Vector3 position)
	{
		SphereVector sv = new SphereVector(5, 5, angle);
		Vector3 playerPosition = position + sv;
		
		// The direction reduces to minus the offset, so the camera faces back toward the point it
		// was offset from, wherever position is.
		return Quaternion.LookRotation(position - playerPosition);
	}

	public static float cameraTargetXZAngle = 0;

	private Plane[] frustumPlanes;

	/// <summary>
	/// Uses planes from the last LateUpdate, so a camera move later in the same frame is not
	/// reflected.
	/// </summary>
	public bool IsVisible(Bounds bounds)
	{
		return GeometryUtility.TestPlanesAABB(this.frustumPlanes, bounds);
	}

	/// <summary>
	/// Viewport test with an exclusive range, in front of the camera only. A positive margin widens
	/// the accepted area beyond 0..1, for example from -0.1 to 1.1.
	/// </summary>
	public bool IsVisible(Vector3 worldPoint, float margin = 0f)
	{
		Vector3 viewportPoint = this.cachedCamera.WorldToViewportPoint(worldPoint);

		if(viewportPoint.z > 0f && viewportPoint.x > 0f - margin && viewportPoint.x < 1 + margin
		   && viewportPoint.y > 0f - margin && viewportPoint.y < 1 + margin)
		{
			return true;
		}

		return false;
	}

	public void SetSmoothTime(float newSmoothTime)
	{
		this.position.smoothTime = newSmoothTime;
	}

	public void ResetSmoothTime()
	{
		this.position.smoothTime = this.originalSmoothTime;
	}


}
