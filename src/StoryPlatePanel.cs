/*
 * Animates one story plate and hands over to the next. Activate snaps the plate to its start
 * position and scale, then tweens position over movementSeconds and scale over scaleSeconds. It
 * fades this panel's alpha in over alphaSeconds, then fades it out so the fade ends together with
 * the movement. When the fade-out completes, the parent StoryPanel is told to start the next
 * plate. One Hashtable is reused for all four tweens.
 */
using UnityEngine;
using System.Collections;

public class StoryPlatePanel : MonoBehaviour {
	public	GameObject	plate;
	public	Transform	startPostiion;
	public	Transform	endPosition;
	public	float		movementSeconds;	
	public	Vector3		startingScale;
	public	Vector3		endScale;
	public	float		scaleSeconds;
	public	float		alphaSeconds;
	
	private Hashtable	animationOptions;
	
	void Awake() {
		animationOptions = new Hashtable();
	}
	
	public virtual void Deactivate() {
		
	}
	
	public virtual void Activate() {
		//Animate movement
		plate.transform.position = startPostiion.position;
		
		// Clearing keeps one tween's keys from leaking into the next tween built in the same
		// table.
		animationOptions.Clear();
		animationOptions.Add( "position", 	endPosition.position );
		animationOptions.Add( "time", 		movementSeconds );
		animationOptions.Add( "easetype", 	iTween.EaseType.linear );
		iTween.MoveTo( plate, animationOptions );
		
		//Animate resize
		plate.transform.localScale = startingScale;
		
		animationOptions.Clear();
		animationOptions.Add( "scale", 			endScale );
		animationOptions.Add( "time", 			scaleSeconds );
		animationOptions.Add( "easetype", 		iTween.EaseType.linear );
		iTween.ScaleTo( plate, animationOptions );
		
//		Animate Fade In
		animationOptions.Clear();
		animationOptions.Add( "from", 			0f );
		animationOptions.Add( "to", 			1f );
		animationOptions.Add( "time", 			alphaSeconds );
		animationOptions.Add( "easetype", 		iTween.EaseType.linear );
		// iTween calls UpdatePlateAlpha by name on this object with each interpolated value, so
		// renaming that method breaks the fade.
		animationOptions.Add( "onupdate", 		"UpdatePlateAlpha" );
		animationOptions.Add( "onupdatetarget",	this.gameObject );
		iTween.ValueTo( this.gameObject, animationOptions );
		
		
//		Animate Fade Out
		animationOptions.Clear();
		animationOptions.Add( "from", 			1f );
		animationOptions.Add( "to", 			0f );
		// Example: movementSeconds 5 and alphaSeconds 1 start the fade-out at 4 seconds, ending it
		// at 5 as the plate arrives.
		animationOptions.Add( "delay", 			movementSeconds - alphaSeconds );
		animationOptions.Add( "time", 			alphaSeconds );
		animationOptions.Add( "easetype", 		iTween.EaseType.linear );
		animationOptions.Add( "onupdate", 		"UpdatePlateAlpha" );
		animationOptions.Add( "onupdatetarget",	this.gameObject );
		// Completion of the fade-out, not of the movement, triggers the next plate.
		animationOptions.Add( "oncomplete", 	"OnUpdateComplete" );
		animationOptions.Add( "oncompletetarget",	this.gameObject );
		iTween.ValueTo( this.gameObject, animationOptions );
	}
	
	private void UpdatePlateAlpha( float value ) {
		GetComponent< UIPanel >().alpha = value;
	}
	
	private void OnUpdateComplete() {
		// Requires the direct parent to carry a StoryPanel.
		transform.parent.GetComponent< StoryPanel >().StartNextPlate();
	}
}
