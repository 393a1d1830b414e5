/*
 * Plays the wave intro. AnimateWaveCounter resets the panel and starts a chain driven by iTween
 * callbacks named as strings. AnimateIn fades the background in and slides and fades in the level
 * name, the slide's completion runs AnimateOut, and the last fade-out's completion runs
 * ActivateWaveMessage, which shows the wave count panel. Reset runs before each chain so stale
 * tweens stop and the label returns to its recorded position.
 */
using UnityEngine;
using System.Collections;

public class WaveIntroPanel : MonoBehaviour
{
	public UITexture levelNameBackground;
	public UILabel levelName;
	public WaveCounter waveCounter;

	public GUIPanelBase waveMessagePanel;
	public UILabel waveMessageCounter;

	private Hashtable animationOptions;
	private Vector3 originalLabelPosition;

	void Awake()
	{
		this.animationOptions = new Hashtable ();
		// Recorded in Awake before any tween moves the label; Reset restores it.
		this.originalLabelPosition = this.levelName.transform.position;
		this.Reset ();
	}

	public void AnimateWaveCounter(int currentWave) 
	{
		Reset ();
		AnimateIn ();
		// currentWave is zero-based: 0 shows the GAMEPLAY_WAVE text followed by 1.
		levelName.text = Language.Get ("GAMEPLAY_WAVE") + " " +(currentWave + 1);
		waveCounter.Animate ((currentWave + 1), WaveManager.Instance.GetTotalWaveNumber());
		AudioManager.PlaySFX ("SFX_RDMRS_New Enemy Wave V4", gameObject, 1f, 1f, 1f, false);
	}

	private void Reset()
	{
		this.waveCounter.Clear ();
		this.levelNameBackground.alpha = 0f;
		this.levelName.alpha = 0f;
		this.levelName.transform.position = this.originalLabelPosition;
		// Stopping tweens on both objects keeps a restarted intro from running earlier callbacks.
		iTween.Stop (gameObject);
		iTween.Stop (levelName.gameObject);
	}

	private void AnimateIn()
	{
		this.waveMessagePanel.Deactivate (0f);
		this.animationOptions.Clear ();
		this.animationOptions.Add ("from", 0f);
		this.animationOptions.Add ("to", 1f);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("onupdate", "UpdateLevelNameBgAlpha");
		this.animationOptions.Add ("onupdatetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, this.animationOptions);

		this.animationOptions.Clear ();
		// MoveFrom starts the label 0.4 to the right and slides it back to where it is now.
		this.animationOptions.Add ("x", this.levelName.transform.position.x + 0.4f);
		this.animationOptions.Add ("time", 2f);
		this.animationOptions.Add ("delay", 1f);
		// Timeline from the call: background fades in from 0 to 1.5 s, label slides 1 to 3 s and
		// fades in 1 to 2.5 s, then AnimateOut starts at 3 s.
		this.animationOptions.Add ("oncomplete", "AnimateOut");
		this.animationOptions.Add ("oncompletetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.easeOutCubic);
		iTween.MoveFrom (levelName.gameObject, this.animationOptions);

		this.animationOptions.Clear ();
		this.animationOptions.Add ("from", 0f);
		this.animationOptions.Add ("to", 1f);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("delay", 1f);
		this.animationOptions.Add ("onupdate", "UpdateLevelNameAlpha");
		this.animationOptions.Add ("onupdatetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, this.animationOptions);
	}

	private void AnimateOut()
	{
		this.animationOptions.Clear ();
		// The label is back at its start here, so it ends 0.4 left of it.
		this.animationOptions.Add ("x", this.levelName.transform.position.x - 0.4f);
		this.animationOptions.Add ("time", 2f);
		this.animationOptions.Add ("easetype", iTween.EaseType.easeInCubic);
		iTween.MoveTo (levelName.gameObject, this.animationOptions);

		this.animationOptions.Clear ();
		this.animationOptions.Add ("from", 1f);
		this.animationOptions.Add ("to", 0f);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("delay", 0.5f);
		this.animationOptions.Add ("onupdate", "UpdateLevelNameAlpha");
		this.animationOptions.Add ("onupdatetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, this.animationOptions);
		
		this.animationOptions.Clear ();
		this.animationOptions.Add ("from", 1f);
		this.animationOptions.Add ("to", 0f);
		this.animationOptions.Add ("time", 1.5f);
		this.animationOptions.Add ("delay", 1.5f);
		this.animationOptions.Add ("onupdate", "UpdateLevelNameBgAlpha");
		this.animationOptions.Add ("onupdatetarget", gameObject);
		// Continuing the timeline: label moves 3 to 5 s, fades out 3.5 to 5 s, background fades
		// 4.5 to 6 s, then the wave message appears.
		this.animationOptions.Add ("oncomplete", "ActivateWaveMessage");
		this.animationOptions.Add ("oncompletetarget", gameObject);
		this.animationOptions.Add ("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, this.animationOptions);
	}

	private void UpdateLevelNameBgAlpha(float value)
	{
		this.levelNameBackground.alpha = value;
	}

	private void UpdateLevelNameAlpha(float value)
	{
		this.levelName.alpha = value;
	}

	private void ActivateWaveMessage()
	{
		// Example: current wave 2 of 5 gives the GAMEPLAY_WAVE text followed by 2/5.
		this.waveMessageCounter.text = string.Format(Language.Get("GAMEPLAY_WAVE") + " {0}/{1}",  WaveManager.Instance.GetCurrentWave(), WaveManager.Instance.GetTotalWaveNumber());
		this.waveMessagePanel.Activate ();
	}

}
