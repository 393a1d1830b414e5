/*
 * Applies to the hero whatever it touches: enemies within 0.9 units each frame, bullets, and
 * trigger colliders for weapons, substance, score, health, fire and power-ups. Each trigger method
 * takes the other collider, reads its pickup component and forwards the effect to the Hero on the
 * same object. Most pickups are returned through PoolManaged.Despawn once used; the health pack
 * only when actually consumed, fire and power-ups not at all here.
 */
using UnityEngine;

public class HeroCollisionHandler : CollisionHandlerBase
{
	Hero _cachedHero;
	
	/// <summary>
	/// Looked up once and then reused, avoiding a GetComponent call each frame.
	/// </summary>
	Hero cachedHero
	{
		get
		{
			if(_cachedHero == null)
			{
				_cachedHero = GetComponent<Hero>();
			}
			return _cachedHero;
		}
	}
	
	void Update()
	{
		if(!cachedHero.IsDead())
		{
			// Contact damage is skipped while Hit is running, so touching enemies cannot hurt
			// again until the hero leaves Hit.
			if(cachedHero.cachedFSM.currentState == null || cachedHero.cachedFSM.currentState.name != "Hit" )
			{
                foreach(EnemyBase _enemy in WaveManager.Instance.GetAliveEnemies())
                {
					// Every enemy within 0.9 units in the same frame pushes the hero back with
					// force 60 and deals 5 damage.
					if(Vector3.Distance(_enemy.transform.position, cachedHero.transform.position) < 0.9f)
					{
						Vector3 impactDir = cachedHero.transform.position - _enemy.transform.position;
						cachedHero.stateHeroHit.AddImpact(impactDir.normalized, 60);
						cachedFSM.SetState("Hit", true);
						cachedHero.ApplyDamage(5);
					}
                }
			}
		}
	}
	
	public override void BulletHit(Bullet bullet)
	{
		// Raising distanceTravelled to maxDistance makes the bullet fail this check afterward, so
		// it damages the hero once.
		if(bullet.distanceTravelled < bullet.maxDistance)
		{
			bullet.distanceTravelled = bullet.maxDistance;
			cachedHero.ApplyDamage(bullet);
		}
	}
	
	void WeaponPickupTrigger(Collider collider)
	{
        cachedHero.SetWeapon(collider.gameObject.GetComponent<WeaponPickup>().GetWeapon());
		collider.GetComponent<PoolManaged>().Despawn();
	}
	
	void SubstancePackTrigger(Collider collider)
	{
		GetComponent<Hero>().CollectSubstance(1);
		collider.GetComponent<PoolManaged>().Despawn();
		AudioManager.PlaySFX("SFX_RDMRS_Picking up Points V2", gameObject);
	}

    void ScorePickupTrigger(Collider collider)
    {
        ScorePickup score = collider.gameObject.GetComponent<ScorePickup>();
        GetComponent<Hero>().CollectScore(score.GetValue());
        HUDManager.CreatePointsLabel(cachedHero.headTopEnd.position,score.GetValue(),Color.yellow);
        collider.GetComponent<PoolManaged>().Despawn();

		EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_SCORE_COLLECTED, 1);

        AudioManager.PlaySFX("SFX_RDMRS_Picking up Points V2", gameObject);

    }
	
	void HealthPackTrigger(Collider collider)
	{
		// At full health the pack is left in place for later.
		if(cachedHero.GetCurrentHealth() != cachedHero.maxEnergy) 
		{
			cachedHero.heroEffects.ActivateHealthEffects();

            HealthPack healthPack = collider.gameObject.GetComponent<HealthPack>();
            cachedHero.Heal(healthPack.healthPercentageRecovered);
            collider.GetComponent<PoolManaged>().Despawn();
            AudioManager.PlaySFX("SFX_RDMRS_Picking up Points V2", gameObject);
        }
    }
	
	void FireTrigger(Collider collider)
	{
		// Deals 25 damage, knocks the hero away from the fire's position with force 50 and emits
		// particles; the fire object stays and can hit again.
		cachedHero.ApplyDamage(25);
		Vector3 impactDir = (cachedHero.transform.position - collider.transform.position).normalized;
		cachedHero.stateHeroHit.AddImpact(impactDir, 50);
		cachedHero.cachedFSM.SetState("Hit", true);
		GetComponent<EmitFromSkinnedMesh>().Emit(1.0f);
	}
	
	void PowerUpTrigger(Collider collider)
	{
        PowerUp newPowerUp = collider.gameObject.GetComponent<PowerUp>();
		// A fresh Buff per pickup; ApplyBuff keys by nameStr, so grabbing the same power-up again
		// only refreshes its duration.
		Buff newBuff = ScriptableObject.CreateInstance<Buff>();
        newBuff.nameStr = newPowerUp.nameStr;
		newBuff.statsToBuffDict = newPowerUp.GetBuffDict();
		newBuff.Initialize(newPowerUp.duration);
		
        GameManager.player.ApplyBuff(newBuff);

        if (newPowerUp.nameStr == "MovementSpeed")
        {
            cachedHero.heroEffects.ActivateSpeedPowerupEffects();
        }else if (newPowerUp.nameStr == "WeaponDamage")
        {
            cachedHero.heroEffects.ActivateDoubleDamageEffects();
        }

        collider.gameObject.GetComponent<PowerUp>().GrabAnimation();
        AudioManager.PlaySFX("SFX_RDMRS_Picking up Something V2", gameObject);
    }
}
