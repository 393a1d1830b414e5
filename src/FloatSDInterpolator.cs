using UnityEngine;

/// <summary>
/// Follows targetValue with a critically damped spring that takes about smoothTime seconds.
/// </summary>
public class FloatSDInterpolator
{
	public float smoothTime;
	public float value;
	public float targetValue;
	private float velocity;

	public FloatSDInterpolator(float smoothTime)
	{
		this.smoothTime = smoothTime;
	}

	public void SetTargetValue(float targetValue, float smoothTime)
	{
		this.targetValue = targetValue;
		this.smoothTime = smoothTime;
	}

	public void Update()
	{
		value = Mathf.SmoothDamp(value, targetValue, ref velocity, smoothTime);
	}
}
