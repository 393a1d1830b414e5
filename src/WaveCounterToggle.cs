/*
 * UI marker that starts at zero scale, grows to its authored scale on AnimateIn, and on AnimateOut
 * shrinks to zero and destroys its GameObject; both tweens last 1.5 seconds after the given delay.
 */
using UnityEngine;
using System.Collections;

public class WaveCounterToggle : MonoBehaviour
{
	public UISprite background;

	private Vector3 originalScale;
	private Hashtable animationOptions;
	public Color waveProgressColor;

	void Awake()
	{
		this.animationOptions = new Hashtable ();
		// Recorded before zeroing, so AnimateIn can grow back to it.
		this.originalScale = this.gameObject.transform.localScale;
		this.gameObject.transform.localScale = Vector3.zero;
	}

	public void AnimateIn(float delay)
	{
		this.animationOptions.Clear ();
		this.animationOptions.Add ("scale", this.originalScale);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("delay", delay);
		this.animationOptions.Add ("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo (this.gameObject, animationOptions);


	}
	
	public void AnimateOut(float delay)
	{
		this.animationOptions.Clear ();
		this.animationOptions.Add ("scale", Vector3.zero);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("delay", delay);
		// iTween calls this method by name, so renaming DestroyAfterAnimation breaks the destroy.
		this.animationOptions.Add ("oncomplete", "DestroyAfterAnimation");
		this.animationOptions.Add ("oncompletetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.easeInBack);
		iTween.ScaleTo (this.gameObject, this.animationOptions);


	}

	public void SetColorProgress()
	{
		this.background.color = this.waveProgressColor;
	}

	private void DestroyAfterAnimation()
	{
		Object.Destroy (gameObject);
	}
}
