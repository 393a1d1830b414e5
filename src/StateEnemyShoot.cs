/*
 * Enemy state that keeps aiming at the player and fires in bursts, counting shots through the
 * weapon's fireDelegate. After maxContinousShoots shots the weapon stops and the enemy either
 * waits shootingPause seconds before firing again or switches to Strafe, each at 50 percent. It
 * leaves for Pursue when vision is blocked, the enemy is off screen or the player is out of weapon
 * range. OnExit removes the delegate and disables fire.
 */
using UnityEngine;

public class StateEnemyShoot: EnemyStateBase
{
	int shootCount;
	float reactivateWeaponTimer;
	float accuracyOffset;
	
	public StateEnemyShoot(EnemyBase enemy)
	{
		this.enemy = enemy;
	}
	
	public override void OnEnter ()
	{
		shootCount = 0;
		enemy.currentWeapon.fireDelegate += FireDelegate;
	}
	
	public override void OnUpdate ()
	{
		reactivateWeaponTimer -= Time.deltaTime;
		
		// A new burst starts only after a pause timer has run out while the weapon is stopped.
		if(reactivateWeaponTimer <= 0 && ! enemy.currentWeapon.IsFireEnabled())
		{
			shootCount = 0;
			enemy.currentWeapon.SetFireEnabled(true);
			// Integer Random.Range(-1,1) returns -1 or 0, and Mathf.Sign of 0 is 1, so the offset
			// is -10 or +10 degrees with equal odds.
			accuracyOffset = Mathf.Sign(Random.Range(-1,1)) * 10;
			// A random roll scaled by accuracyCurve at the state's elapsed time that falls below
			// skills.accuracy zeroes the offset, so the burst aims straight.
			if (Random.value * enemy.skills.accuracyCurve.Evaluate(enemy.cachedFSM.currentState.time) < enemy.skills.accuracy)
			{
				accuracyOffset *= 0;
			}
		}
		
		if(! enemy.IsVisionClearTo (GameManager.player.cachedTransform))
		{
			enemy.cachedFSM.SetState("Pursue");
			return;
		}
		
		if(enemy.IsOffScreen())
		{
			enemy.cachedFSM.SetState("Pursue");
			return;
		}
		
		float distanceToPlayer = Vector3.Distance(enemy.cachedTransform.position, GameManager.player.transform.position);
		if(distanceToPlayer > enemy.currentWeapon.range)
		{
			enemy.cachedFSM.SetState("Pursue");
			return;
		}
		
		PointToPlayer();
	}
	
	public override void OnExit ()
	{
		enemy.currentWeapon.fireDelegate -= FireDelegate;
		enemy.currentWeapon.SetFireEnabled(false);
	}
	
	void PointToPlayer()
	{
		Vector3 dir = GameManager.player.cachedTransform.position - enemy.cachedTransform.position;
		// Turns the aim by the burst's offset around the vertical axis.
		dir = Quaternion.Euler(0, accuracyOffset, 0) * dir;
		enemy.SetTargetDir(dir);
	}
	
	void FireDelegate()
	{
		shootCount++;
		if(shootCount >= enemy.skills.maxContinousShoots)
		{
			enemy.currentWeapon.SetFireEnabled(false);
			
			if(Random.Range(0, 100) < 50)
			{
				reactivateWeaponTimer = enemy.skills.shootingPause;	
			}else
			{
				enemy.cachedFSM.SetState("Strafe");
			}
		}
	}
	
}
