/*
 * Countdown objective: activation loads missionTimerSeconds, and Update counts down while active
 * and before game over, broadcasting the remaining time to the HUD each frame. At zero it clamps
 * the timer, deactivates, broadcasts the player-killed event and ends the game as a win or a loss
 * according to onObjectiveComplete.
 */
using UnityEngine;

public class TimeObjective : ObjectiveBase
{
	public int missionTimerSeconds;
	float remainingMissionTime;
	
	// Use this for initialization
	void Awake()
	{
		objectiveType = EObjectiveType.TIMER;
	}
	
	public override void ActivateObjective ()
	{
		remainingMissionTime = missionTimerSeconds;
		base.ActivateObjective ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(objectiveActive && !GameManager.Instance.gameOver)
		{
			remainingMissionTime -= Time.deltaTime;
			
			EventManager<float>.Broadcast(GAME_EVENTS.INTERFACE_MISSION_TIMER_UPDATED, remainingMissionTime);
			
			if(remainingMissionTime <= 0)
			{
				remainingMissionTime = 0;
				// Cleared so the end-of-game steps run only once.
				objectiveActive = false;
				EventManager.Broadcast(GAME_EVENTS.GAMEPLAY_PLAYER_KILLED);
				if(onObjectiveComplete == EObjectiveCompletedResult.WIN_GAME)
				{
					GameManager.Instance.EndGame(true);
				}else
				{
					GameManager.Instance.EndGame(false);
				}
			}
		}
	}
}
