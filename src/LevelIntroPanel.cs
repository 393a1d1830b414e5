/*
 * Plays the level intro when the panel activates. It fades the black screen out, fades the level
 * name and wave label in, runs the wave counter, fades the text out, and then slides the banners
 * apart. Every timing is a fraction of the camera fly-over duration read in Init, so Init must run
 * before activation. iTween sends each tween's interpolated value back to this object's alpha
 * setters by method name. When the bottom banner's move completes, FinishAnimation starts the
 * level and deactivates the panel.
 */
using UnityEngine;
using System.Collections;

public class LevelIntroPanel : GUIPanelBase 
{
	public UITexture topBanner;
	public UITexture bottomBanner;
	public UITexture blackScreen;
	public UILabel levelNameLabel;
	public UILabel waveCountLabel;
	public LevelIntroWaveCounter waveCounter;

	/// <summary>
	/// A single hashtable that is refilled with the options for each tween built in Animate.
	/// </summary>
	Hashtable animationOptions;
	private float animationTime;

	public override void Init ()
	{
		animationOptions = new Hashtable ();
		// The duration is read once here, so later changes to flyOverDuration do not affect the
		// intro timings.
		animationTime = GameManager.gameCamera.flyOverDuration;
	}
	
	protected override void OnActivate ()
	{
		Animate ();
	}
	
	public void Animate ()
	{
		// Example with a 10 s duration: the black screen fades from 0 to 1 s, the name fades in
		// from 2 s and the wave label from about 3 s, both fade out at 8 s, and the banners move
		// from 10 s to 12 s.
		animationOptions.Clear ();
		animationOptions.Add ("from", 1f);
		animationOptions.Add ("to", 0f);
		animationOptions.Add ("time", animationTime / 10);
		animationOptions.Add ("onupdate", "UpdateBlackScreenAlpha");
		animationOptions.Add ("onupdatetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.ValueTo (gameObject, animationOptions);

        
		// The name is set before its fade-in starts, so it never appears with stale text.
		levelNameLabel.text = Language.Get(GameManager.waveManager.levelSpawnData.levelNameKey);
		animationOptions.Clear ();
		animationOptions.Add ("from", 0f);
		animationOptions.Add ("to", 1f);
		animationOptions.Add ("time", animationTime / 10);
		animationOptions.Add ("delay", animationTime / 5f);
		animationOptions.Add ("onupdate", "UpdateLevelNameAlpha");
		animationOptions.Add ("onupdatetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.ValueTo (gameObject, animationOptions);
		
		animationOptions.Clear ();
		animationOptions.Add ("from", 0f);
		animationOptions.Add ("to", 1f);
		animationOptions.Add ("time", animationTime / 10);
		animationOptions.Add ("delay", animationTime / 3.333f);
		animationOptions.Add ("onupdate", "UpdateWaveCounterAlpha");
		animationOptions.Add ("onupdatetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.ValueTo (gameObject, animationOptions);

        // The label starts at zero waves; UpdateWaveCount in the counter overwrites it as each
        // wave toggle appears.
        waveCountLabel.text = " 0 " + Language.Get("GAMEPLAY_WAVE_PLURAL");
        // Arguments: current wave 0 (so no toggle gets the progress colour), total waves, start
        // delay duration/2.38, extra delay 0, spread duration/6.666 and shrink delay
        // duration/1.388; for 10 s that is about 4.2 s, 0, 1.5 s and 7.2 s.
        waveCounter.Animate(0, WaveManager.Instance.GetTotalWaveNumber(), animationTime / 2.38f, 0.0f, animationTime / 6.666f, animationTime / 1.388f);
		
		animationOptions.Clear ();
		animationOptions.Add ("from", 1f);
		animationOptions.Add ("to", 0f);
		animationOptions.Add ("time", animationTime / 10);
		animationOptions.Add ("delay", animationTime / 1.25f);
		animationOptions.Add ("onupdate", "UpdateLevelNameAlpha");
		animationOptions.Add ("onupdatetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.ValueTo (gameObject, animationOptions);
		
		animationOptions.Clear ();
		animationOptions.Add ("from", 1f);
		animationOptions.Add ("to", 0f);
		animationOptions.Add ("time", animationTime / 10);
		animationOptions.Add ("delay", animationTime / 1.25f);
		animationOptions.Add ("onupdate", "UpdateWaveCounterAlpha");
		animationOptions.Add ("onupdatetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.ValueTo (gameObject, animationOptions);
		
		// The top banner rises and the bottom banner drops by this amount, opening the view after
		// the full duration has passed.
		float movement = 0.5f;
		animationOptions.Clear ();
		animationOptions.Add ("y", topBanner.transform.position.y + movement);
		animationOptions.Add ("space", Space.Self);
		animationOptions.Add ("time", animationTime / 5f);
		animationOptions.Add ("delay", animationTime);
		animationOptions.Add ("easetype", iTween.EaseType.linear);
		iTween.MoveTo (topBanner.gameObject, animationOptions);
		
		animationOptions.Clear ();
		animationOptions.Add ("y", bottomBanner.transform.position.y - movement);
		animationOptions.Add ("space", Space.Self);
		animationOptions.Add ("time", animationTime / 5f);
		animationOptions.Add ("delay", animationTime);
		// Only the bottom banner carries the completion callback, so FinishAnimation runs once;
		// both moves share the same delay and time, so they end together.
		animationOptions.Add ("oncomplete", "FinishAnimation");
		animationOptions.Add ("oncompletetarget", gameObject);
		animationOptions.Add ("easetype",iTween.EaseType.linear);
		iTween.MoveTo (bottomBanner.gameObject, animationOptions);
	}
	
	/// <summary>
	/// Called by iTween on every update with the current interpolated value between from and to.
	/// </summary>
	void UpdateBlackScreenAlpha (float value)
	{
		blackScreen.alpha = value;
	}
	
	void UpdateLevelNameAlpha (float value)
	{
		levelNameLabel.alpha = value;
	}
	
	void UpdateWaveCounterAlpha (float value)
	{
		waveCountLabel.alpha = value;
	}
	
	/// <summary>
	/// Runs after the banners finish moving; the level begins before the intro panel is
	/// deactivated.
	/// </summary>
	void FinishAnimation ()
	{
		GameManager.Instance.BeginLevel();
		Deactivate (0);
	}
}
