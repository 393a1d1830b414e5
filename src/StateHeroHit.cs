using UnityEngine;

/// <summary>
/// A short knockback: the impact fades over HIT_DURATION, then the hero is back to Idle.
/// </summary>
public class StateHeroHit
{
	private const float HIT_DURATION = 0.3f;

	private Hero hero;

	public StateHeroHit(Hero hero)
	{
		this.hero = hero;
	}

	/// <summary>
	/// Pushes the hero along the direction, less the heavier it is.
	/// </summary>
	public void AddImpact(Vector3 direction, float force)
	{
		direction.y = 0;
		hero.impactForce += direction.normalized * force / hero.mass;
	}

	public void OnEnter()
	{
		AudioManager.PlaySFX("SFX_RDMRS_Player Hit V1", hero.gameObject);
	}

	public void OnUpdate()
	{
		hero.impactForce = Vector3.Lerp(hero.impactForce, Vector3.zero, hero.cachedFSM.currentState.time / HIT_DURATION);

		if(hero.cachedFSM.currentState.time > HIT_DURATION)
		{
			hero.cachedFSM.SetState("Idle");
		}
	}

	public void OnExit()
	{
		hero.impactForce = Vector3.zero;
	}
}
