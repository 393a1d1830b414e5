/*
 * Waits delaySeconds, then shows the texture at full alpha and shakes it with iTween by
 * shakeAmount on x and y for 2 seconds. The effect starts from ActivateEffect or by setting
 * animate to true.
 */
using UnityEngine;
using System.Collections;

public class StoryPanelExplosionEffect : MonoBehaviour {
	public bool animate	= false;
	public float delaySeconds;
	public float shakeAmount;
	
	private Hashtable	animationOptions;
	
	void Awake(){
		animationOptions = new Hashtable();
	}
	
	void Update(){
		if( animate ){
			// Reset first so that one true value starts exactly one coroutine.
			animate = false;
			StartCoroutine( StartEffect() );
		}
	}
	
	public void ActivateEffect() {
		StartCoroutine( StartEffect() );
	}
	
	private IEnumerator StartEffect() {
		yield return new WaitForSeconds( delaySeconds );
		ShakeEffect();
	}
	
	private void ShakeEffect( ) {
		//Show texture
		GetComponent< UITexture >().alpha = 1.0f;
		
		//Animate Shake
		animationOptions.Clear();
		animationOptions.Add( "x", shakeAmount );
		animationOptions.Add( "y", shakeAmount );
		animationOptions.Add( "time", 2.0f );
		iTween.ShakePosition( this.gameObject, animationOptions );
		
	}
}
