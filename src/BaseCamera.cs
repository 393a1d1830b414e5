using UnityEngine;

/// <summary>
/// A camera that can fade the screen to black: fadeAlpha goes from 0 to 1 over the FadeOut time.
/// </summary>
public class BaseCamera : OptimizedGameObject
{
	[System.NonSerialized]
	public float fadeAlpha;
	private float fadeSpeed;
	private Camera _cachedCamera;

	public Camera cachedCamera
	{
		get
		{
			if(_cachedCamera == null)
			{
				_cachedCamera = GetComponent<Camera>();
			}
			return _cachedCamera;
		}
	}

	public void FadeOut(float seconds)
	{
		fadeSpeed = 1f / Mathf.Max(seconds, 0.0001f);
	}

	protected virtual void LateUpdate()
	{
		// Real time, so a fade started while paused still ends.
		fadeAlpha = Mathf.Clamp01(fadeAlpha + fadeSpeed * Time.unscaledDeltaTime);
	}
}
