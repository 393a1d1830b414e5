/*
 * Waits a random 1 to 3 seconds, checking each frame, in priority order, whether to pursue a
 * player in sight, patrol once time is up, or shoot.
 */
using UnityEngine;

public class StateEnemyIdle : EnemyStateBase
{
	private const float MIN_IDLE_TIME = 1;
	private const float MAX_IDLE_TIME = 3;

	private float idleDuration;
	
	public StateEnemyIdle(EnemyBase enemy) 
	{
		this.enemy = enemy;
	}
	
	public override void OnEnter()
	{
		this.idleDuration = Random.Range(MIN_IDLE_TIME, MAX_IDLE_TIME);
	}

	public override void OnUpdate()
	{
		this.idleDuration -= Time.deltaTime;

		// Pursue is tested first, so a player within sightRange preempts patrol and shooting.
		if(Vector3.Distance(enemy.cachedTransform.position, GameManager.player.cachedTransform.position) < this.enemy.skills.sightRange && this.enemy.skills.pursueEnabled)
		{
			this.enemy.cachedFSM.SetState("Pursue", false);
		}
		else if(this.idleDuration <= 0 && this.enemy.skills.patrolEnabled)
		{
			this.enemy.cachedFSM.SetState("Patrol", false);
		}
		else if(Vector3.Distance(this.enemy.cachedTransform.position, GameManager.player.cachedTransform.position) < this.enemy.currentWeapon.range * 0.9f && 
		   this.enemy.IsVisionClearTo(GameManager.player.cachedTransform) && !this.enemy.IsOffScreen())
		{
			// Requires range times 0.9: with weapon range 10, within 9 units, plus clear vision
			// and on screen.
			this.enemy.cachedFSM.SetState("Shoot", false);
		}
	}

	public override void OnExit()
	{
	}
}
