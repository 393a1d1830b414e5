using UnityEngine;
using System.Collections;

/// <summary>
/// A menu or HUD panel: Activate shows its object and fades its UIPanel in, Deactivate fades it out and
/// then hides the object, so a hidden panel's OnEnable listeners are off. Fades run on real time.
/// </summary>
public class GUIPanelBase : MonoBehaviour
{
	public float duration = 0.5f;

	private bool initialized;

	void Start()
	{
		EnsureInit();
	}

	void EnsureInit()
	{
		if(!initialized)
		{
			initialized = true;
			Init();
		}
	}

	/// <summary>
	/// Runs once, before the panel is first used.
	/// </summary>
	public virtual void Init()
	{
	}

	public void Activate()
	{
		Activate(duration);
	}

	public void Activate(float time)
	{
		StopAllCoroutines();
		gameObject.SetActive(true);
		EnsureInit();
		UpdatePanelInfo();
		OnActivate();
		if(time > 0 && gameObject.activeInHierarchy)
		{
			StartCoroutine(Fade(0f, 1f, time, false));
		}
		else
		{
			SetAlpha(1f);
		}
	}

	public void Deactivate()
	{
		Deactivate(duration);
	}

	public void Deactivate(float time)
	{
		EnsureInit();
		if(!gameObject.activeSelf)
		{
			return;
		}
		StopAllCoroutines();
		OnDeactivate();
		if(time > 0 && gameObject.activeInHierarchy)
		{
			StartCoroutine(Fade(1f, 0f, time, true));
		}
		else
		{
			SetAlpha(0f);
			gameObject.SetActive(false);
		}
	}

	IEnumerator Fade(float from, float to, float time, bool hideAtEnd)
	{
		for(float t = 0; t < time; t += Time.unscaledDeltaTime)
		{
			SetAlpha(Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		SetAlpha(to);
		if(hideAtEnd)
		{
			gameObject.SetActive(false);
		}
	}

	void SetAlpha(float alpha)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.alpha = alpha;
		}
	}

	/// <summary>
	/// Refreshes the panel's widgets each time it is shown.
	/// </summary>
	protected virtual void UpdatePanelInfo()
	{
	}

	protected virtual void OnActivate()
	{
	}

	protected virtual void OnDeactivate()
	{
	}
}
