/*
 * Handles a bullet striking an enemy: only the player's bullets still short of maxDistance count,
 * and each counted hit is broadcast, applied as damage, then spent.
 */
using UnityEngine;

public class EnemyCollisionHandler : CollisionHandlerBase
{
	private EnemyBase _cachedEnemy;

	private EnemyBase cachedEnemy
	{
		get
		{
			if(this._cachedEnemy == null)
			{
				this._cachedEnemy = this.GetComponent<EnemyBase>();
			}
			return this._cachedEnemy;
		}
	}

	public override void BulletHit (Bullet bullet)
	{
		if(bullet.characterOwner.gameObject == GameManager.player.gameObject && bullet.distanceTravelled < bullet.maxDistance)
		{
			EventManager<EnemyBase>.Broadcast(GAME_EVENTS.GAMEPLAY_ENEMY_WAS_SHOOT, this.cachedEnemy);
			this.cachedEnemy.ApplyDamage( bullet);
			// Maxing the distance makes the check above fail if this bullet reports again.
			bullet.distanceTravelled = bullet.maxDistance;
		}
	}
	
	private void ExplosionTrigger(Collider collider)
	{
		Debug.Log("trigger");
	}
}
