/*
 * Chases the player with Seeker paths. With no path held it requests one to the player's current
 * position, and generatingNewpath keeps one request pending at a time. A held path is walked
 * waypoint by waypoint and dropped when its pathfindUpdateTime timer expires or its last waypoint
 * is reached, so the next update asks for a fresh one. Each path is claimed on arrival and
 * released when replaced, dropped or on exit.
 */
using UnityEngine;
using Pathfinding;

public class StateEnemyPursue
{
	private EnemyBase enemy;

	private Seeker seeker;
	private Path path;
	private float nextWaypointDistance = 1.5f;
	private float speed;
	private int currentWaypoint = 0;
	private int pathsCompleted;
	private bool generatingNewpath;
	private bool clearPath;
	private float pathFindUpdate;
	private float weaponRangeOffset;
	
	public StateEnemyPursue(EnemyBase enemy) 
	{
		this.enemy = enemy;
		this.seeker = enemy.GetComponent<Seeker>();
		// Integer range 0 to 3; narrows this enemy's shooting distance below.
		this.weaponRangeOffset = Random.Range(0, 4);
	}
	
	public void StatePursueOnEnter()
	{
		// The rest of this method still runs after the switch.
		if(!this.enemy.skills.pursueEnabled && GameManager.waveManager.GetAliveEnemies().Length > 3)
		{
			this.enemy.cachedFSM.SetState("Idle", false);
		}
		this.generatingNewpath = false;
		
		if(this.path != null) 
		{
			this.path.Release(this);
			this.path = null;
		}
			
		this.speed = 0;
		this.pathsCompleted = 0;
	}
	
	public void StatePursueOnUpdate()
	{
		// Ramps to full speed at 0.5 seconds in the state; 0.25 seconds gives half.
		this.speed = Mathf.Lerp(0, enemy.skills.speed, enemy.cachedFSM.currentState.time * 2);
		enemy.SwitchIdleWalkRunAnimation(speed / enemy.skills.speed, this.enemy.currentWeapon.handlingType.ToString(), false);
		this.PathfindingBehavior();
	}

	public void StatePursueOnExit()
	{
		if(path != null)
		{
			path.Release(this);
			path = null;
		}
	}

	private void PathfindingBehavior()
	{
		if(path == null)
		{
			if(!generatingNewpath)
			{
				GenerateNewPath();
			}
			return;
		}
		
		this.pathFindUpdate -= Time.deltaTime;
		
		// Dropping the path here makes the next update request one toward where the player is now.
		if(this.pathFindUpdate <= 0 && !this.generatingNewpath)
		{
			if(path != null)
			{
				path.Release(this);
				path = null;
			}
			
			return;
		}
		
		Vector3 dir = (path.vectorPath[currentWaypoint]-this.enemy.cachedTransform.position).normalized;
		dir *= this.speed;
		
		this.enemy.SetTargetDir(dir);
		this.enemy.characterController.SimpleMove(dir);
		
		// Example: range 10, offset 3 gives (10 - 3) times 0.5 = 3.5 units.
		if(Vector3.Distance(this.enemy.cachedTransform.position, GameManager.player.cachedTransform.position) < (enemy.currentWeapon.range - this.weaponRangeOffset) * 0.5f 
		   && enemy.IsVisionClearTo(GameManager.player.cachedTransform) && !this.enemy.IsOffScreen())
		{
			this.enemy.cachedFSM.SetState("Shoot", false);
		}

		// Pathfind updated meanwhile recalculating path waipoints
		if(path != null && path.vectorPath != null &&  Vector3.Distance(this.enemy.cachedTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
		{
			currentWaypoint++;

			if(currentWaypoint >= path.vectorPath.Count)
			{
				pathsCompleted++;
				path.Release(this);
				path = null;
			}
		}
	}	
	
	private void GenerateNewPath()
	{
		// Set before StartPath, so a callback that arrives during the call still leaves it
		// cleared.
		this.generatingNewpath = true;
		// Start a new path to the targetPosition, call the the OnPathComplete function when it is done
		seeker.StartPath (this.enemy.cachedTransform.position, GameManager.player.cachedTransform.position, OnPathComplete);
	}
	
	public void OnPathComplete (Path p)
	{
		this.generatingNewpath = false;
		// On error the held path stays as it was and the flag is cleared, so PathfindingBehavior
		// retries while no path is held.
		if (!p.error)
		{
			if(this.path != null)
			{
				path.Release(this);
				this.path = null;
			}
			
			this.path = p;
			this.path.Claim (this); // claim the path so that none destroys it
			
			this.currentWaypoint = 0; // Reset the waypoint counter
			
			this.pathFindUpdate = this.enemy.skills.pathfindUpdateTime;
		}
	}
}
