using UnityEngine;

public class StateHeroIdle
{
	private Hero hero;

	public StateHeroIdle(Hero hero)
	{
		this.hero = hero;
	}

	/// <summary>
	/// Back in control: no knockback is left over from a hit or a death.
	/// </summary>
	public void OnEnter()
	{
		hero.impactForce = Vector3.zero;
	}
}
