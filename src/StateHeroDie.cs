using UnityEngine;

/// <summary>
/// The hero's controls stop and the level ends lost after DEATH_DELAY; a revive (Continue) brings the
/// hero back to Idle.
/// </summary>
public class StateHeroDie
{
	private const float DEATH_DELAY = 2f;

	private Hero hero;

	public StateHeroDie(Hero hero)
	{
		this.hero = hero;
	}

	public void OnEnter()
	{
		hero.controllerEnabled[0] = false;
		hero.controllerEnabled[1] = false;
		hero.currentWeapon.SetFireEnabled(false);
		EventManager.AddListener(GAME_EVENTS.GAMEPLAY_PLAYER_REVIVED, OnRevived);
		// A level already over keeps its ending: a won level stays won.
		if(!GameManager.Instance.gameOver)
		{
			GameManager.Instance.StartCoroutine(GameManager.Instance.EndGame(false, DEATH_DELAY));
		}
	}

	public void OnUpdate()
	{
	}

	public void OnExit()
	{
		EventManager.RemoveListener(GAME_EVENTS.GAMEPLAY_PLAYER_REVIVED, OnRevived);
	}

	void OnRevived()
	{
		// A hero that a scene load destroyed while dead never left this state: its listener goes now.
		if(hero == null)
		{
			EventManager.RemoveListener(GAME_EVENTS.GAMEPLAY_PLAYER_REVIVED, OnRevived);
			return;
		}
		hero.cachedFSM.SetState("Idle");
	}
}
