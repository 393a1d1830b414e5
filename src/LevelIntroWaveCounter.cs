/*
 * Shows one marker per wave for the level intro, making them appear at evenly spaced times, and
 * counts the label up as each marker reports its appearance. Animate creates and schedules all
 * markers, and each one later calls UpdateWaveCount and then destroys itself when it shrinks away.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelIntroWaveCounter : MonoBehaviour 
{
    public int currentWave;
    public int totalWaves;
	public UILabel waveCounterLabel;
    public GameObject levelIntroWaveCounterToggle;

    List<LevelIntroWaveCounterToggle> waveCounterToggleList;
    private int waveCount = 0;
    
    public void Animate(int currentWave, int totalWaves, float animationDelay, float delaySecs, float totalTimeSecs, float animateoutTime)
    {
        // Resetting the count lets a repeated Animate call restart the label from one.
        waveCount = 0;
        float currDelay = delaySecs;
        // Example: with delaySecs 0, totalTimeSecs 1.5 and 5 waves, the markers appear 0.3 s
        // apart, at animationDelay plus 0, 0.3, 0.6, 0.9 and 1.2 s; with 0 waves the loop does not
        // run.
        float secondsPerToggle = totalTimeSecs - currDelay;
        float secondsPerToggleDelay = secondsPerToggle / totalWaves;

        for (int i = 0; i < totalWaves; i++)
        {
            GameObject counterToggle = Instantiate(levelIntroWaveCounterToggle, transform.position, Quaternion.identity) as GameObject;
            counterToggle.transform.parent = this.transform;
            // Markers for waves below currentWave get the progress colour.
            if (i < currentWave)
            {
                counterToggle.GetComponent<LevelIntroWaveCounterToggle>().SetColorProgress();
            }
            counterToggle.GetComponent<LevelIntroWaveCounterToggle>().AnimateIn(animationDelay + currDelay, this);
            // Every marker gets the same shrink delay, so all of them disappear together.
            counterToggle.GetComponent<LevelIntroWaveCounterToggle>().AnimateOut(animateoutTime);
            currDelay += secondsPerToggleDelay;
        }

        GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Destroys every child marker, including any that are still animating.
    /// </summary>
    public void Clear()
    {
        foreach (Transform ts in transform)
        {
            Object.Destroy(ts.gameObject);
        }
    }

    /// <summary>
    /// Called by each marker when its grow tween starts; a count of one uses the singular wave text
    /// and any other count uses the plural.
    /// </summary>
    public void UpdateWaveCount()
    {
        waveCount++;
        if(waveCount == 1)
        {
            waveCounterLabel.text = waveCount.ToString() + " " + Language.Get("GAMEPLAY_WAVE");
        }
        else
        {
            waveCounterLabel.text = waveCount.ToString() + " " + Language.Get("GAMEPLAY_WAVE_PLURAL");
        }
    }
}
