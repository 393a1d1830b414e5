/*
 * One wave marker. It hides at zero scale on Awake, grows back to its prefab scale after a delay,
 * tells its owning counter when growth starts, and finally shrinks and destroys itself. AnimateIn
 * must run before the grow tween starts, because InformToggleAppeared uses the counter reference
 * that AnimateIn stores.
 */
using UnityEngine;
using System.Collections;

public class LevelIntroWaveCounterToggle : MonoBehaviour
{
	public UISprite background;

	private Vector3 originalScale;

    Hashtable animationOptions;

    public Color waveProgressColor;

    LevelIntroWaveCounter waveCounter;

    void Awake ()
    {
        animationOptions = new Hashtable();
		// The prefab scale is saved before zeroing so that AnimateIn has a target to grow back to.
		originalScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}

    public void AnimateIn(float delay, LevelIntroWaveCounter waveCounterRef)
    {
        waveCounter = waveCounterRef;
		animationOptions.Clear ();
		animationOptions.Add ("scale", originalScale);
		// A 1.5 s grow with easeOutBack, which overshoots slightly before settling.
		animationOptions.Add ("time", 1.5f);
		animationOptions.Add ("delay", delay);
        // The onstart callback fires after the delay, when growth begins, so the label count rises
        // in step with each marker appearing.
        animationOptions.Add("onstart", "InformToggleAppeared");
        animationOptions.Add("onstarttarget", gameObject);
		animationOptions.Add ("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo (gameObject, animationOptions);
    }

    /// <summary>
    /// The delay counts from the call, just as AnimateIn's delay does; when the tween completes,
    /// the object destroys itself.
    /// </summary>
    public void AnimateOut(float delay)
    {
        animationOptions.Clear();
        // Shrinks from the current scale to zero after the delay.
        animationOptions.Add("scale", Vector3.zero);
        animationOptions.Add("time", 1.5f);
        animationOptions.Add("delay", delay );
        animationOptions.Add("oncomplete", "DestroyAfterAnimation");
        animationOptions.Add("oncompletetarget", gameObject);
        animationOptions.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(gameObject, animationOptions);
    }

    /// <summary>
    /// Used for waves already passed, and must be called before the marker becomes visible to take
    /// effect in time.
    /// </summary>
    public void SetColorProgress()
    {
        background.color = waveProgressColor;
    }

    void DestroyAfterAnimation()
    {
        Object.Destroy(this.gameObject);
    }

    void InformToggleAppeared()
    {
        waveCounter.UpdateWaveCount();
    }
}
