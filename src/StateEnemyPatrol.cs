using UnityEngine;
using Pathfinding;

/// <summary>
/// Walks between random waypoints of the spawner's patrol zone using A* paths, then switches to
/// Pursue.
/// </summary>
public class StateEnemyPatrol :EnemyStateBase
{
	private PatrolZone patrolZone;
	private int maxPatrolRound;
	private int patrolRoundCount;
	private UniqueRandomSequence currentPatrolWaypointIndex;

	private Seeker seeker;
	private Path path;
	private float nextWaypointDistance = 1.5f;
	private float speed;
	private int currentWaypoint = 0;
	private bool generatingNewpath;
	
	public StateEnemyPatrol(EnemyBase enemy) 
	{
		this.enemy = enemy;
		this.seeker = enemy.GetComponent<Seeker>();
		// Needs the spawner to carry a PatrolZone with at least one waypoint.
		this.patrolZone = enemy.cachedPoolManaged.spawner.GetComponent<PatrolZone>();
		this.currentPatrolWaypointIndex = new UniqueRandomSequence(patrolZone.waypoints.Count);
		// The integer Range excludes maxPatrolRounds. With min equal to max the result is min.
		this.maxPatrolRound = Random.Range(enemy.skills.minPatrolRounds, enemy.skills.maxPatrolRounds);
	}

	public override void OnEnter()
	{
		if(!this.enemy.skills.patrolEnabled)
		{
			this.enemy.cachedFSM.SetState("Idle", false);
		}

		this.patrolRoundCount = 0;
		this.speed = 0;
		this.generatingNewpath = false;

	}

	public override void OnUpdate()
	{
		// Patrol pace is 35% of top speed, reached after half a second in the state.
		this.speed = Mathf.Lerp(0, this.enemy.skills.speed * 0.35f, this.enemy.cachedFSM.currentState.time * 2);
		enemy.SwitchIdleWalkRunAnimation(speed / enemy.skills.speed, "Patrol"+this.enemy.currentWeapon.handlingType.ToString(), false);
		PathFindUpdate( );
	}

	public override void OnExit()
	{
		// Releases the claim so A* can recycle the path.
		if(path != null)
		{
			path.Release(this);
			path = null;
		}
	}

	private void PathFindUpdate() 
	{
		if(path == null)
		{
			// Guards against requesting a new path every frame while one is still being computed.
			if(!generatingNewpath)
			{
				GenerateNewPath();
			}
			return;
		}

		if(currentWaypoint >= path.vectorPath.Count)
		{
			if(path != null)
			{
				path.Release(this);
				path = null;
			}
			
			this.enemy.cachedFSM.SetState("Idle", false);

			return;
		}

		if(Vector3.Distance(this.enemy.cachedTransform.position, GameManager.player.cachedTransform.position) < this.enemy.skills.sightRange)
		{
			this.enemy.cachedFSM.SetState("Pursue", false);
			return;
		}
		
		//Direction to the next waypoint
		Vector3 dir = (path.vectorPath[currentWaypoint]-this.enemy.cachedTransform.position).normalized;
		// Movement uses dir while the facing uses twice its value.
		dir *= this.speed;

		this.enemy.SetTargetDir(dir * 2);
		this.enemy.characterController.SimpleMove(dir);

		
		//Check if we are close enough to the next waypoint
		if(Vector3.Distance(this.enemy.cachedTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
		{
			currentWaypoint++;
			return;
		}

	}

	public void OnPathComplete (Path p) 
	{
		this.generatingNewpath = false;
		// A path that arrives after the enemy left Patrol is dropped.
		if (!p.error && this.enemy.cachedFSM.currentState == this.enemy.cachedFSM.States["Patrol"]) 
		{
			// Drops the claim on the old path before holding the new one.
			if(this.path != null)
			{
				this.path.Release(this);
			}

			this.path = p;

			this.path.Claim(this); // claim the path so that none destroys it

			this.currentWaypoint = 0;//Reset the waypoint counter
			// A round counts when a path arrives, not when it is walked. Reaching the limit
			// switches to Pursue.
			this.patrolRoundCount++;

			if(this.patrolRoundCount >= this.maxPatrolRound)
			{
				this.enemy.cachedFSM.SetState("Pursue", false);
			}

		}
	}
	
	//This method will set up a new path to move to
	private void GenerateNewPath () 
	{
		//Start a new path to the targetPosition, call the the OnPathComplete function when it is done
		this.seeker.StartPath (this.enemy.cachedTransform.position, this.patrolZone.waypoints[this.currentPatrolWaypointIndex.nextValue].randomPointWithinRadius, OnPathComplete);

		this.generatingNewpath = true;
	}	

}
