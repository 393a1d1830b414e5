/*
 * Builds one toggle per wave under this object and colours those before currentWave as progress.
 * It staggers each toggle's in and out animations, then has the grid reposition. Clear destroys
 * every child. The method parameters shadow the public fields, which Animate leaves unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveCounter : MonoBehaviour
{
	public int currentWave;
	public int totalWaves;
	public GameObject waveCounterToggle;
	private List<WaveCounterToggle> waveCounterToggleList;
	
	public void Animate (int currentWave, int totalWaves)
	{
		float inSeconds = 0.5f;
		float aliveSeconds = 0.5f;
		// With both phases at 0.5 seconds, the window is 3.0 - 0.5 - 0.5 = 2 seconds.
		float animationWindow = 3.0f - aliveSeconds - inSeconds;
		  
		// Example with 4 waves: 0.5 seconds per toggle; toggle 0 animates in at 0.5 and out at
		// 2.5, and toggle 3 in at 2.0 and out at 4.0.
		float durationPerQuad = animationWindow/totalWaves;
		for (int i=0; i<totalWaves; ++i) {
			
			GameObject toggle = Instantiate( waveCounterToggle, transform.position, Quaternion.identity ) as GameObject;
			toggle.transform.parent = transform;
				
			// With currentWave 2, toggles 0 and 1 are coloured as progress.
			if( i < currentWave) {
				toggle.GetComponent< WaveCounterToggle >().SetColorProgress();
			}
			
			toggle.GetComponent< WaveCounterToggle >().AnimateIn( inSeconds );
			toggle.GetComponent< WaveCounterToggle >().AnimateOut( inSeconds + animationWindow );
			
			// Only the start time is staggered, so every toggle stays in for the same window.
			inSeconds += durationPerQuad;
		}
		
		//Reposition the grid.
		GetComponent<UIGrid>().repositionNow = true;
	}
	
	public void Clear() {
		foreach (Transform child in transform) {
        	// Destroy takes effect at the end of the frame, so these children still exist until
        	// then.
        	GameObject.Destroy(child.gameObject);
    	}		
	}
}
