using UnityEngine;
using System.Collections;

/// <summary>
/// A pickup's shine: FadeOut fades the pickup away over fadeSeconds and then despawns it.
/// </summary>
public class ShinnyEffect : OptimizedGameObject
{
	public float fadeSeconds = 1f;

	[System.NonSerialized]
	public float alpha = 1f;

	public void Reset()
	{
		StopAllCoroutines();
		alpha = 1f;
	}

	public void FadeOut()
	{
		StartCoroutine(FadeOutCoroutine());
	}

	IEnumerator FadeOutCoroutine()
	{
		for(float t = 0; t < fadeSeconds; t += Time.deltaTime)
		{
			alpha = 1f - t / fadeSeconds;
			yield return null;
		}
		alpha = 0f;
		cachedPoolManaged.Despawn();
	}
}
