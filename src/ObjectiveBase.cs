/*
 * Base for level objectives: when objectiveActive is set, Start activates it and announces the
 * subclass's objectiveType so the HUD can show the matching display. Subclasses assign
 * objectiveType in Awake, which runs before Start.
 */
using UnityEngine;

public class ObjectiveBase : MonoBehaviour
{
	public bool objectiveActive;
	
	public enum EObjectiveCompletedResult
	{
		WIN_GAME,
		LOSE_GAME
	}
	public enum EObjectiveType
	{
		TIMER,
		ENEMY_KILLS
	}
	public EObjectiveCompletedResult onObjectiveComplete;
	
	protected EObjectiveType objectiveType;
	bool objectiveCompleted;
	
	void Start()
	{
		if(objectiveActive)ActivateObjective ();
	}
	
	public virtual void ActivateObjective()
	{
		EventManager<EObjectiveType>.Broadcast(GAME_EVENTS.INTERFACE_ACTIVATE_OBJECTIVE_HUD, objectiveType);
	}
}
