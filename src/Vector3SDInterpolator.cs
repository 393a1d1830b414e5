using UnityEngine;

/// <summary>
/// Follows targetValue with a critically damped spring that takes about smoothTime seconds.
/// </summary>
public class Vector3SDInterpolator
{
	public float smoothTime;
	public Vector3 value;
	public Vector3 targetValue;
	private Vector3 velocity;

	public Vector3SDInterpolator(float smoothTime)
	{
		this.smoothTime = smoothTime;
	}

	public void SetTargetValue(Vector3 targetValue, float smoothTime)
	{
		this.targetValue = targetValue;
		this.smoothTime = smoothTime;
	}

	public void Update()
	{
		value = Vector3.SmoothDamp(value, targetValue, ref velocity, smoothTime);
	}
}
