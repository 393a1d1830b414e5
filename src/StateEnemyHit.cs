/*
 * Short knockback reaction: OnEnter shows the health bar and may grunt, OnUpdate moves the enemy
 * by a decaying impact and hands over to Strafe after 0.25 seconds, and AddImpact adds to that
 * impact.
 */
using UnityEngine;

public class StateEnemyHit : EnemyStateBase
{
	private const float HIT_DURATION = 0.25f;

	private Vector3 impact = Vector3.zero;
	
	public StateEnemyHit(EnemyBase enemy) 
	{
		this.enemy = enemy;
	}

	// SFX
	private static string[] gruntSFXNames = new string[]{"Male_LS_K_Grunt01",
														 "Male_LS_K_Grunt02",
														 "Male_LS_K_Grunt03",
														 "Male_LS_K_Grunt04",
														 "Male_LS_K_Grunt05",
														 "Male_LS_K_Grunt06",
														 "Male_LS_K_Grunt07",
														 "Male_LS_K_Grunt08",
														 "Male_LS_K_Grunt09"};

	private static UniqueRandomSequence gruntSFXIndex = new UniqueRandomSequence(gruntSFXNames.Length);

	public override void OnEnter()
	{
		this.enemy.healthBar.alpha = 2;

		// Values 81 to 99 of 0 to 99 pass, a 19% chance.
		if(Random.Range(0, 100) > 80)
		{
			AudioManager.PlaySFX(StateEnemyHit.gruntSFXNames[StateEnemyHit.gruntSFXIndex.nextValue], this.enemy.gameObject, 1f, 1f + Random.Range(-0.15f, 0.15f), 0f, false);
		}
	}

	public override void OnUpdate()
	{
		this.enemy.characterController.Move(this.impact * Time.deltaTime);

		// t reaches 1 at HIT_DURATION, so the impact is zero by the time Strafe takes over.
		this.impact = Vector3.Lerp(this.impact, Vector3.zero, this.enemy.cachedFSM.currentState.time / HIT_DURATION);

		if(this.enemy.cachedFSM.currentState.time > HIT_DURATION)
		{
			this.enemy.cachedFSM.SetState("Strafe", false);
		}
	}

	public override void OnExit()
	{
	}


	public void AddImpact(Vector3 direction, float force) 
	{
		// Flattened before normalizing so knockback stays horizontal; force 10 on mass 2 adds 5
		// units per second.
		direction.y = 0;
		this.impact += direction.normalized * force / this.enemy.mass;
	}
}
