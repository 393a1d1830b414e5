/*
 * Per-enemy tuning asset; the Idle, Patrol and Pursue states read speed, sightRange, the patrol
 * and pursue flags, patrol round bounds and pathfindUpdateTime from it.
 */
using UnityEngine;

public class EnemySkillData : ScriptableObject
{
	public int minPatrolRounds;
	public int maxEnergy = 1;
	public float speed = 6f;
	public bool patrolEnabled = true;
	public int maxPatrolRounds = 1;
	public bool pursueEnabled = true;
	public float sightRange = 1f;
	public float pathfindUpdateTime = 1f;
	public int maxContinousShoots = 1;
	public float shootingPause = 1f;
	public float accuracy = 1f;
	public AnimationCurve accuracyCurve = new AnimationCurve();
}
