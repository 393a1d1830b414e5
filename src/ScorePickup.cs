/*
 * Pooled score item: each spawn resets its timer and shine, Update fades it out once
 * durationSeconds run out, and a won level auto-collects it into the player's score.
 */
using UnityEngine;

public class ScorePickup : OptimizedGameObject
{
	public int value;

	public float durationSeconds;
	public int warningTimeSeconds;

	private ShinnyEffect shinnyEffect;
	private bool fadeOutStarted;
	private float remainingTime;
	
	void Awake()
	{
		GetComponent<PoolManaged>().spawnDelegate += SpawnDelegate;

		this.shinnyEffect = GetComponent<ShinnyEffect>();
	}

	void OnEnable()
	{
		// Only enabled pickups are subscribed, and each unsubscribes when disabled.
		EventManager<bool>.AddListener(GAME_EVENTS.GAMEPLAY_LEVEL_FINISHED, OnLevelFinished);
	}

	void OnDisable()
	{
		EventManager<bool>.RemoveListener(GAME_EVENTS.GAMEPLAY_LEVEL_FINISHED, OnLevelFinished);
	}
	
	private void SpawnDelegate()
	{
		this.fadeOutStarted = false;
		this.remainingTime = this.durationSeconds;
		this.shinnyEffect.Reset();
	}

	void Update() 
	{
		this.remainingTime -= Time.deltaTime;

		// The flag limits FadeOut to once per spawn while remainingTime keeps falling.
		if(this.remainingTime < 0f && !this.fadeOutStarted)
		{
			this.fadeOutStarted = true;
			this.shinnyEffect.FadeOut();
		}
	}

	public int GetValue()
	{
		// Adding 1 makes index 0 count as 1: value 2, level 1, mission 0 gives 2 times 2 times 1 =
		// 4.
		return this.value * (GameManager.currentLevelNumber + 1) * (GameManager.currentMissionNumber + 1);
	}

	private void OnLevelFinished(bool missionAcomplished)
	{
		if(missionAcomplished)
		{
			GameManager.player.CollectScore(this.GetValue());
			HUDManager.CreatePointsLabel(GameManager.player.headTopEnd.position, this.GetValue(), Color.yellow);
			EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_SCORE_COLLECTED, 1);
			this.cachedPoolManaged.Despawn();
		}
	}
}
