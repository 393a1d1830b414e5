/*
 * Shows an ad with a chance read from saved settings while the next scene loads in the background,
 * and lets the scene activate once the ad is done or skipped. Start rolls the chance and starts
 * loading. Update polls for a video until the timeout runs out. The ad result event also releases
 * the load, and the load coroutine waits on proceedToNextLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdColonyLoader:MonoBehaviour {

	public float timeout;
	public float chanceForAd;
	
	private bool videoAsked;
	private bool proceedToNextLevel;
	
	private IEnumerator Start(){
		Debug.Log("Start");
		// The saved "AdChance" overrides the inspector value, which is only the fallback.
		this.chanceForAd=PlayerPrefs.GetFloat("AdChance", this.chanceForAd);
		// The integer roll is 0 to 99, so a chance of 30 skips on 31 to 99 and shows an ad on 0 to
		// 30.
		if(UnityEngine.Random.Range(0, 100)>this.chanceForAd){
			Debug.Log("Ad skipped by chance");
			this.proceedToNextLevel=true;
		}else{
			Debug.Log("Ad not skipped by chance");
			this.proceedToNextLevel=false;
		}
		
		yield return StartCoroutine(LoadGameAsync());
	}
	
	void Update(){
		// Once a video is asked for, the timeout stops counting, and only the result callback can
		// release the load.
		if(!this.proceedToNextLevel && !this.videoAsked){
			this.timeout-=Time.deltaTime;
			if(this.timeout<0){
				Debug.Log("Timedout");
				this.proceedToNextLevel=true;
			}else
			if(AdColonyService.Instance.AreVideosAvailable()){
				Debug.Log("Videos Ready");
				this.videoAsked=true;
				AdColonyService.Instance.PlayVideoWithChance(100);
			}
		}
	}
	
	private IEnumerator LoadGameAsync() {
		AsyncOperation asyncOp = Application.LoadLevelAsync(PlayerPrefs.GetString("LevelToLoad", "Main Menu"));
		// With activation held, Unity stops progress at 0.9, so the loop below treats 0.9 as fully
		// loaded.
		asyncOp.allowSceneActivation=false;
		
		while(!this.proceedToNextLevel || asyncOp.progress<0.9f) {
			Debug.Log("not proceeding, proceedNextLevel: "+this.proceedToNextLevel+" asyncOp: "+asyncOp.isDone+" progress: "+asyncOp.progress);
			yield return null;
		}
		
		asyncOp.allowSceneActivation=true;
		
		yield return asyncOp;
	}
	
	#region EventCallbacks
	/// <summary>
	/// Listener added on enable and removed on disable so the pair always matches.
	/// </summary>
	private void OnEnable(){
		EventManager<AdColonyService.EAdColonyResult>.AddListener(GAME_EVENTS.SERVICES_ADCOLONY_RESULT, OnAdColonyResult);
	}
	
	private void OnDisable(){
		EventManager<AdColonyService.EAdColonyResult>.RemoveListener(GAME_EVENTS.SERVICES_ADCOLONY_RESULT, OnAdColonyResult);
	}
	
	private void OnAdColonyResult(AdColonyService.EAdColonyResult result){
		Debug.Log("Video Result: "+result);
		this.proceedToNextLevel=true;
	}
	#endregion
}
