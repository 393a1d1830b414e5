/*
 * Win objective that counts enemy kills only while objectiveActive is set, broadcasts the kills
 * still needed, and ends the game as a win once the target is reached.
 */
using UnityEngine;

public class EnemiesKilledObjective : ObjectiveBase
{
	public int targetKills;
	int currentKills;
	
	public override void ActivateObjective ()
	{
        Debug.Log("asdjfklajfdlks");
		base.ActivateObjective ();
		// Sends the count still needed, e.g. a target of 10 with no kills yet shows 10.
		EventManager<int>.Broadcast(GAME_EVENTS.INTERFACE_ENEMY_KILLED_COUNT_UPDATED, targetKills - currentKills);
	}
	
	void Awake()
	{
		objectiveType = EObjectiveType.ENEMY_KILLS;
	}
    void OnEnable()
    {
        EventManager<EnemyBase>.AddListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);
    }
	
    void OnDisable()
    {
        EventManager<EnemyBase>.RemoveListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);
    }
	
	void OnEnemyKilled (EnemyBase enemy)
	{
		if(objectiveActive)
		{
			currentKills++;
			EventManager<int>.Broadcast(GAME_EVENTS.INTERFACE_ENEMY_KILLED_COUNT_UPDATED, targetKills - currentKills);
			if(currentKills >= targetKills)
			{
				GameManager.Instance.EndGame(true);
			}
		}
	}
	
}
