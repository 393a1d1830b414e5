/*
 * OnEnter does all one-time death work in order: ShowScoreValue, animation, weapon and collider
 * shutdown, dying sound, drop roll and the killed broadcast. OnUpdate fades the blob shadow with
 * state time and, once the enemy leaves the widened viewport, returns the FSM to Idle and
 * despawns; OnExit does nothing.
 */
using UnityEngine;

/// <summary>
/// Plays a death animation and sound, may drop a score pickup or a substance pack, then despawns once
/// off screen.
/// </summary>
public class StateEnemyDie : EnemyStateBase
{
	public StateEnemyDie(EnemyBase enemy) 
	{
		this.enemy = enemy;
	}
	
	// SFX
	private static string[] gruntSFXNames = new string[]{"SFX_RDMRS_Enemy Dying Sounds V10",
														 "SFX_RDMRS_Enemy Dying Sounds V11",
														 "SFX_RDMRS_Enemy Dying Sounds V12"};

	/// <summary>
	/// Static, so all enemies share one sequence each.
	/// </summary>
	private static UniqueRandomSequence dyingAnimationIndex= new UniqueRandomSequence(5);
	private static UniqueRandomSequence dyingSFXIndex = new UniqueRandomSequence(gruntSFXNames.Length);

	public override void OnEnter()
	{
		this.enemy.ShowScoreValue();

		// The 00 format zero-pads, so index 2 plus 1 names the clip Dying03.
		string animationToPlay = string.Format("Dying{0:00}", StateEnemyDie.dyingAnimationIndex.nextValue + 1);

		this.enemy.cachedFSM.States["Die"].AssignAnimationState(this.enemy.cachedAnimation[animationToPlay], 1f, 0.3f, false); 
		this.enemy.currentWeapon.SetFireEnabled(false);
		this.enemy.characterController.collider.enabled = false;
		this.enemy.RemoveCurrentWeapon();
		AudioManager.PlaySFX(StateEnemyDie.gruntSFXNames[StateEnemyDie.dyingSFXIndex.nextValue], this.enemy.gameObject, 1f, Random.Range(0.9f, 1.1f), 0f, false);

		bool dropItem = ScorePickupManager.Instance.GetDropChance();

		if(dropItem)
		{
			PoolManaged itemPickup = Resources.Load<PoolManaged>("Prefabs/Collectibles/ScorePickup");
			PoolManager.InitializePoolAndIntancesForPrefab(itemPickup);
			GameObject itemPickupGo = PoolManager.Pools[itemPickup.poolName].Spawn(itemPickup.gameObject).gameObject;
			// The enemy's score replaces the prefab value; the pickup's GetValue later scales it
			// by level and mission.
			itemPickupGo.GetComponent<ScorePickup>().value = this.enemy.GetScoreValue();
			itemPickupGo.transform.position = this.enemy.transform.position;
			EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, 1);
		}
		else
		{
			// Reached only when no score pickup drops. Values 0 to 25 out of 0 to 99 give a 26%
			// substance pack chance.
			int rand = Random.Range(0, 100);

			if(rand <= 25)
			{
				PoolManaged substancePack = Resources.Load<PoolManaged>("Prefabs/Collectibles/SubstancePack");
				PoolManager.InitializePoolAndIntancesForPrefab(substancePack);
				GameObject substancePackGo = PoolManager.Pools[substancePack.poolName].Spawn(substancePack.gameObject).gameObject;
				// Placed one unit below the enemy's position.
				substancePackGo.transform.position = new Vector3(this.enemy.transform.position.x, this.enemy.transform.position.y - 1, this.enemy.transform.position.z);
			}
		}

		EventManager<EnemyBase>.Broadcast(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, this.enemy);
	}

	public override void OnUpdate()
	{
		// Falls as state time grows: 0.3 seconds gives 0.7, and it reaches 0 at one second.
		this.enemy.blobShadowIntensity = 1 - this.enemy.cachedFSM.currentState.time;

		if(!GameManager.gameCamera.IsVisible(enemy.cachedTransform.position, 0.1f))
		{
			// Switching to Idle first takes the FSM out of Die before the enemy goes back to the
			// pool.
			this.enemy.cachedFSM.SetState("Idle", false);
			this.enemy.cachedPoolManaged.Despawn();
		}
	}

	public override void OnExit()
	{
	}


}
