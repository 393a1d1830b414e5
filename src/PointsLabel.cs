/*
 * Floating points label that follows a world position on screen, rises 50 pixels over one second
 * while fading in and out, and is despawned back to its pool after one second.
 */
using UnityEngine;

public class PointsLabel:OptimizedGameObject{
	private UILabel label;
	
	private Vector3 worldPosition;
	
	private float startTime;
	
	#region Monobehaviour
	private void Awake(){
		this.label=GetComponent<UILabel>();
		this.cachedPoolManaged.spawnDelegate=SpawnDelegate;
	}
	
	private void SpawnDelegate(){
		this.startTime=Time.time;
		GetComponent<PoolManaged>().Invoke("Despawn", 1);
	}
	
	public void SetInfo(Vector3 worldPosition, int value){
		this.worldPosition=worldPosition;
		this.label.text=value.ToString();
	}
	
	/// <summary>
	/// Alpha rises from 0 to 1 over the first quarter second, holds, and fades out over the last
	/// quarter.
	/// </summary>
	private static AnimationCurve alphaCurve=new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 1), new Keyframe(0.75f, 1), new Keyframe(1, 0));
	private void LateUpdate(){
		float td=Time.time-this.startTime;
	
		// Subtracting half the screen turns screen pixels into centre-origin coordinates for
		// localPosition.
		Vector2 screenPosition=GameManager.gameCamera.cachedCamera.WorldToScreenPoint(this.worldPosition)-DorveroTools.halfScreen;
		
		this.cachedTransform.localPosition=Vector2.Lerp(screenPosition, screenPosition+new Vector2(0, 50), td);
		label.alpha=alphaCurve.Evaluate(td);
	}
	#endregion
}
