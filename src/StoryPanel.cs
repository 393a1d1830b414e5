/*
 * Plays the story plates in list order, then fades the music out and loads the main menu through
 * the loader scene. Start sets the index to -1, so the first StartNextPlate shows plate 0. Each
 * plate calls StartNextPlate again when its fade-out ends. Skip goes straight to the scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryPanel : GUIPanelBase {
	public List< StoryPlatePanel >	panelList;
	private int 					currentPanel;
	
	void Start() {
        Application.targetFrameRate = 60;
		currentPanel = -1;
		StartNextPlate();
	}
	
	public void StartNextPlate() {
		++currentPanel;
		// With 3 plates, the fourth call raises the index to 3, the test 3 >= 4 fails, and the
		// scene change begins.
		if ( panelList.Count >= currentPanel + 1) {
			panelList[ currentPanel ].Activate();
		} else {
			StartCoroutine( ChangeScene() );
		}
	}
	
	public void Skip() {
		StartCoroutine( ChangeScene() );
	}
	
	public IEnumerator ChangeScene() {
        StartCoroutine( FadeAudioOutCoroutine(2.0f) );
        // Waits for the audio fade to finish before loading; the panel hides only then, since
        // hiding it stops its coroutines.
        yield return new WaitForSeconds( 2.0f );
		Deactivate( 0f );

        // The target scene name is stored for the loader scene, which is loaded next.
        PlayerPrefs.SetString("LevelToLoad", "Main Menu");
        Application.LoadLevel("Loader");
        Debug.Log("Skip");
	}

    IEnumerator FadeAudioOutCoroutine(float duration) {
        float startVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
        float t = 0.0f;
        
        while (t < duration) {
            // Example with a stored volume of 0.75 over 2 seconds: at t = 1 the listener volume is
            // 0.375.
            AudioListener.volume = Mathf.Lerp(startVolume, 0f, t / duration); 
            yield return null;
            t += Time.deltaTime;
        }     
    }
}
