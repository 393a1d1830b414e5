/*
 * Counts dropped and collected score from gameplay events, and hands out drop decisions drawn
 * without replacement from a prepared list of outcomes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScorePickupManager:MonoSingleton<ScorePickupManager> {
	private int totalScoreDropped;
	private int totalScoreCollected;
	
	private List<bool> dropChanceList;
	
	#region Monobehaviour
	private void Awake(){
		this.dropChanceList=new List<bool>();
	}
	
	private void OnEnable(){
		EventManager<int>.AddListener(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, OnScoreDropped);
		EventManager<int>.AddListener(GAME_EVENTS.GAMEPLAY_SCORE_COLLECTED, OnScoreCollected);
	}
	
	private void OnDisable(){
		EventManager<int>.RemoveListener(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, OnScoreDropped);
		EventManager<int>.RemoveListener(GAME_EVENTS.GAMEPLAY_SCORE_COLLECTED, OnScoreCollected);
	}
	#endregion
	
	#region Drop Chances
	/// <summary>
	/// successPercentage is a fraction: 10 drops at 0.3 make 3 true and 7 false entries, in order,
	/// and the random draw spreads them out.
	/// </summary>
	public void GenerateDropChanceList(int countTotal, float successPercentage){
		this.dropChanceList.Clear();
		
		int successCount=Mathf.RoundToInt(countTotal*successPercentage);
		
		for(int i=0; i<countTotal; i++){
			if(i<successCount){
				this.dropChanceList.Add(true);
			}else{
				this.dropChanceList.Add(false);
			}
		}
	}
	
	/// <summary>
	/// Each call removes the drawn entry, so over a full list exactly the planned number of
	/// successes come out. An empty list returns false.
	/// </summary>
	public bool GetDropChance(){
		if (this.dropChanceList.Count>0){
			int tRandom=Random.Range(0, this.dropChanceList.Count);
			bool returnResult=this.dropChanceList[tRandom];
			this.dropChanceList.RemoveAt(tRandom);
			return returnResult;
		}
		return false;
	}
	
	public float GetPercentageCollected(){
		if(this.totalScoreDropped>0){
			// The cast keeps the division from being integer division: 30 collected of 40 dropped
			// gives 0.75. With nothing dropped it returns 0.
			return (float) this.totalScoreCollected/this.totalScoreDropped;
		}
		return 0;
	}
	#endregion
	
	#region EventCallbacks
	private void OnScoreDropped(int scoreQuantity){
		this.totalScoreDropped+=scoreQuantity;
	}
	
	private void OnScoreCollected(int scoreQuantity){
		this.totalScoreCollected+=scoreQuantity;
	}
	#endregion
}
